/*
 * Wraps a native media-playback library in a Windows Forms control, forwarding each public method
 * or property to one native entry point, so playback state lives on the native side. Nothing here
 * enforces a call order. The position, completion and volume members return 0 or false, or do
 * nothing, unless licenseState equals Success. Open, play, stop, pause, full-size and release
 * calls are forwarded regardless.
 */
namespace CalnoRix
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Runtime.InteropServices;
    using System.Threading;
    using System.Windows.Forms;

    public class SmartPlayer : Control
    {
        /// <summary>
        /// Any value other than Success makes the position, completion and volume members read as 0
        /// or false and ignore writes, and makes painting draw a placeholder.
        /// </summary>
        private Licensing.LicenseGuard.LoadResult licenseState;
        /// <summary>
        /// Last volume the setter accepted; the getter returns this cached value and never queries
        /// the native library, so it reads 0 until a value is set.
        /// </summary>
        private int volume;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Every import binds to one native library at a rooted path; Open1 is the entry point that
        /// takes an explicit width and height.
        /// </summary>
        [DllImport("\\Windows\\SmartPlayCore.dll", EntryPoint = "Initialization")]
        private static extern bool NativeInitialization();
        [DllImport("\\Windows\\SmartPlayCore.dll", EntryPoint = "SetPreviewWindowHandle")]
        private static extern void NativeSetPreviewWindowHandle(IntPtr p0);
        [DllImport("\\Windows\\SmartPlayCore.dll", EntryPoint = "Open")]
        private static extern bool NativeOpen(string p0);
        [DllImport("\\Windows\\SmartPlayCore.dll", EntryPoint = "Open1")]
        private static extern bool NativeOpenSized(string p0, int p1, int p2);
        [DllImport("\\Windows\\SmartPlayCore.dll", EntryPoint = "Play")]
        private static extern bool NativePlay();
        [DllImport("\\Windows\\SmartPlayCore.dll", EntryPoint = "Stop")]
        private static extern bool NativeStop();
        [DllImport("\\Windows\\SmartPlayCore.dll", EntryPoint = "Pause")]
        private static extern bool NativePause();
        [DllImport("\\Windows\\SmartPlayCore.dll", EntryPoint = "IsComplete")]
        private static extern bool NativeIsComplete();
        [DllImport("\\Windows\\SmartPlayCore.dll", EntryPoint = "GetCurrentPos")]
        private static extern uint NativeGetCurrentPos();
        [DllImport("\\Windows\\SmartPlayCore.dll", EntryPoint = "GetMaxPos")]
        private static extern uint NativeGetMaxPos();
        [DllImport("\\Windows\\SmartPlayCore.dll", EntryPoint = "SetCurrentPos")]
        private static extern bool NativeSetCurrentPos(uint p0);
        [DllImport("\\Windows\\SmartPlayCore.dll", EntryPoint = "GetVolume")]
        private static extern int NativeGetVolume();
        [DllImport("\\Windows\\SmartPlayCore.dll", EntryPoint = "SetVolume")]
        private static extern bool NativeSetVolume(int p0);
        [DllImport("\\Windows\\SmartPlayCore.dll", EntryPoint = "ViewFullSizeMode")]
        private static extern bool NativeViewFullSizeMode(bool p0);
        [DllImport("\\Windows\\SmartPlayCore.dll", EntryPoint = "ReleaseEx")]
        private static extern void NativeReleaseEx();
        /// <summary>
        /// Only stops native playback; freeing native resources is left to Release.
        /// </summary>
        ~SmartPlayer()
        {
            SmartPlayer.NativeStop();
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            Graphics graphics = pe.Graphics;
            graphics.Clear(this.BackColor);
            // Width - 1 and Height - 1 keep the right and bottom edges inside the client area, so
            // a 100x50 control gets a border from (0,0) to (99,49).
            if (this.licenseState != Licensing.LicenseGuard.LoadResult.Success)
            {
                Pen pen = new Pen(this.ForeColor);
                graphics.DrawRectangle(pen, 0, 0, this.Width - 1, this.Height - 1);
                graphics.DrawString("SmartPlayer", this.Font, new SolidBrush(this.ForeColor), 3f, 3f);
            }
            base.OnPaint(pe);
        }

        public void Initialization()
        {
            NativeInitialization();
        }

        public bool Open(string strFilePathName)
        {
            bool retVal = NativeOpen(strFilePathName);
            // Blocks the calling thread for 200 ms whether or not the open succeeded.
            Thread.Sleep(200);
            return retVal;
        }

        public bool Open(string strFilePathName, int iWidth, int iHeight)
        {
            bool retVal = false;
            // A width of 0 means "fit the control": iHeight is ignored and the control size less
            // one pixel is used, so a 320x240 control opens at 319x239.
            if (iWidth == 0)
            {
                retVal = NativeOpenSized(strFilePathName, this.Width - 1, this.Height - 1);
                Thread.Sleep(200);
            }
            else
            {
                retVal = NativeOpenSized(strFilePathName, iWidth, iHeight);
                Thread.Sleep(200);
            }
            return retVal;
        }

        public bool Play()
        {
            bool retVal = NativePlay();
            Thread.Sleep(200);
            return retVal;
        }

        public bool Stop()
        {
            bool retVal = NativeStop();
            Thread.Sleep(200);
            return retVal;
        }

        public bool Pause()
        {
            // Unlike Play and Stop, this returns with no delay.
            return NativePause();
        }

        public void Release()
        {
            NativeReleaseEx();
        }

        public bool IsComplete
        {
            get
            {
                // Short-circuits, so the native library is not queried at all without a Success
                // state.
                return ((this.licenseState == Licensing.LicenseGuard.LoadResult.Success) && NativeIsComplete());
            }
        }

        public uint MaxPosition
        {
            get
            {
                if (this.licenseState == Licensing.LicenseGuard.LoadResult.Success)
                {
                    return NativeGetMaxPos();
                }
                return 0;
            }
        }

        public uint CurrentPosition
        {
            get
            {
                if (this.licenseState == Licensing.LicenseGuard.LoadResult.Success)
                {
                    return NativeGetCurrentPos();
                }
                return 0;
            }
            set
            {
                if (this.licenseState == Licensing.LicenseGuard.LoadResult.Success)
                {
                    // The native return value is discarded, so a rejected seek goes unreported.
                    NativeSetCurrentPos(value);
                }
            }
        }

        public int Volume
        {
            get
            {
                if (this.licenseState == Licensing.LicenseGuard.LoadResult.Success)
                {
                    return this.volume;
                }
                return 0;
            }
            set
            {
                // Values outside 0 to 10000 inclusive are dropped silently, leaving both the
                // cached and native volume unchanged. For example, 12000 has no effect, while 5000
                // is stored and sent.
                if ((this.licenseState == Licensing.LicenseGuard.LoadResult.Success) && ((value <= 0x2710) && (value >= 0)))
                {
                    this.volume = value;
                    NativeSetVolume(value);
                }
            }
        }

        public void ViewFullSize(bool bMode)
        {
            NativeViewFullSizeMode(bMode);
        }

        protected override void Dispose(bool disposing)
        {
            // Only the components container is disposed here; native playback is neither stopped
            // nor released.
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}

/*
 * Wraps a native video playback engine in a Windows Forms control that also serves as the video's
 * preview window. The constructor stores a state from
 * LicenseGuard.LicenseChecker.ExtractComponents and passes the control's window handle to the
 * engine. Open, Play, Stop and Pause forward straight to the native exports and are never gated by
 * that state. The position, completion and volume members answer only when the state is
 * EPlayReady, and return 0, false or nothing otherwise. OnPaint draws a framed notice over the
 * control whenever the state is not EPlayReady.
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
        /// Assigned only in the constructor. It starts as EPlayStop and is replaced by the
        /// ExtractComponents result, and only EPlayReady unlocks the position and volume members
        /// and hides the painted notice.
        /// </summary>
        private LicenseGuard.LicenseChecker.ExtractResult m_cPlayState;
        /// <summary>
        /// Last volume accepted by the Volume setter, starting at 0; the getter returns this cached
        /// value and never queries the native GetVolume.
        /// </summary>
        private int m_iVolume;
        private Container components;

        /// <summary>
        /// Every export comes from one DLL at a fixed absolute device path. Apart from the preview
        /// window, none of them takes a per-instance argument, so the engine's playback state is
        /// not tied to a particular SmartPlayer object.
        /// </summary>
        [DllImport(@"\Windows\SmartPlayCore.dll", EntryPoint="Initialization")]
        private static extern bool CoreInitialization();
        [DllImport(@"\Windows\SmartPlayCore.dll", EntryPoint="ReleaseEx")]
        private static extern void ReleaseEx();
        [DllImport(@"\Windows\SmartPlayCore.dll", EntryPoint="Open")]
        private static extern bool CoreOpen(string strFilePathName);
        [DllImport(@"\Windows\SmartPlayCore.dll", EntryPoint="Open1")]
        private static extern bool Open1(string strFilePathName, int iWidth, int iHeight);
        [DllImport(@"\Windows\SmartPlayCore.dll", EntryPoint="Play")]
        private static extern bool CorePlay();
        [DllImport(@"\Windows\SmartPlayCore.dll", EntryPoint="SetPreviewWindowHandle")]
        private static extern void SetPreviewWindowHandle(IntPtr hwnd);
        [DllImport(@"\Windows\SmartPlayCore.dll", EntryPoint="Stop")]
        private static extern bool CoreStop();
        [DllImport(@"\Windows\SmartPlayCore.dll", EntryPoint="Pause")]
        private static extern bool CorePause();
        [DllImport(@"\Windows\SmartPlayCore.dll", EntryPoint="IsComplete")]
        private static extern bool CoreIsComplete();
        [DllImport(@"\Windows\SmartPlayCore.dll", EntryPoint="GetMaxPos")]
        private static extern uint GetMaxPos();
        [DllImport(@"\Windows\SmartPlayCore.dll", EntryPoint="GetCurrentPos")]
        private static extern uint GetCurrentPos();
        [DllImport(@"\Windows\SmartPlayCore.dll", EntryPoint="SetCurrentPos")]
        private static extern bool SetCurrentPos(uint uiPos);
        [DllImport(@"\Windows\SmartPlayCore.dll", EntryPoint="GetVolume")]
        private static extern int GetVolume();
        [DllImport(@"\Windows\SmartPlayCore.dll", EntryPoint="SetVolume")]
        private static extern bool SetVolume(int iVolume);
        [DllImport(@"\Windows\SmartPlayCore.dll", EntryPoint="ViewFullSizeMode")]
        private static extern bool ViewFullSizeMode(bool bFullSizeMode);

        public SmartPlayer()
        {
            // Set before the try block so that, if ExtractComponents throws, the control stays in
            // EPlayStop and every guarded member returns its empty value.
            this.m_cPlayState = LicenseGuard.LicenseChecker.ExtractResult.EPlayStop;
            this.InitializeComponent();
            try
            {
                // The order matters: if ExtractComponents throws, SetPreviewWindowHandle is
                // skipped and no window is registered. Reading Handle here forces creation of the
                // control's native window.
                this.m_cPlayState = LicenseGuard.LicenseChecker.ExtractComponents();
                SetPreviewWindowHandle(this.Handle);
            }
            catch (Exception exception)
            {
                // The exception is discarded, so construction never fails from these calls;
                // callers can detect a failure only through the painted notice or the zero values.
                exception.ToString();
            }
        }

        /// <summary>
        /// Returns the native result after blocking the calling thread for a fixed 200 ms; Stop and
        /// the Open overloads follow the same pattern.
        /// </summary>
        public bool Play()
        {
            bool flag = CorePlay();
            Thread.Sleep(200);
            return flag;
        }

        public bool Stop()
        {
            bool flag = CoreStop();
            Thread.Sleep(200);
            return flag;
        }

        /// <summary>
        /// The boolean returned by CoreInitialization is discarded, so a failed initialisation is
        /// not reported to the caller.
        /// </summary>
        public void Initialization()
        {
            CoreInitialization();
        }

        public bool Open(string strFilePathName)
        {
            bool flag = CoreOpen(strFilePathName);
            Thread.Sleep(200);
            return flag;
        }

        public bool Open(string strFilePathName, int iWidth, int iHeight)
        {
            bool flag;
            // A width of 0 selects the control's own size minus one and ignores iHeight, so a
            // 240x180 control opens at 239x179; any other width passes both values through
            // unchanged.
            if (iWidth == 0)
            {
                flag = Open1(strFilePathName, this.Width - 1, this.Height - 1);
                Thread.Sleep(200);
                return flag;
            }
            flag = Open1(strFilePathName, iWidth, iHeight);
            Thread.Sleep(200);
            return flag;
        }

        /// <summary>
        /// Unlike Play, Stop and Open, Pause returns immediately without the 200 ms wait.
        /// </summary>
        public bool Pause()
        {
            return CorePause();
        }

        public void Release()
        {
            ReleaseEx();
        }

        public void ViewFullSize(bool bMode)
        {
            ViewFullSizeMode(bMode);
        }

        /// <summary>
        /// The finalizer only stops playback; ReleaseEx runs only when Release is called.
        /// </summary>
        ~SmartPlayer()
        {
            CoreStop();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            pe.Graphics.Clear(base.BackColor);
            // The frame uses Width-1 and Height-1 so its right and bottom edges fall inside the
            // client area. The text from DecodeString is drawn 3 pixels in from the top-left
            // corner.
            if (this.m_cPlayState != LicenseGuard.LicenseChecker.ExtractResult.EPlayReady)
            {
                pe.Graphics.DrawRectangle(new Pen(base.ForeColor), 0, 0, base.Width - 1, base.Height - 1);
                pe.Graphics.DrawString(Licensing.ProtectedAssembly.DecodeString(4358), this.Font, new SolidBrush(base.ForeColor), 3f, 3f);
            }
            base.OnPaint(pe);
        }

        public bool IsComplete
        {
            get
            {
                // The && short-circuits, so the native IsComplete is never called unless the state
                // is EPlayReady.
                return ((this.m_cPlayState == LicenseGuard.LicenseChecker.ExtractResult.EPlayReady) && CoreIsComplete());
            }
        }

        public uint MaxPosition
        {
            get
            {
                if (this.m_cPlayState == LicenseGuard.LicenseChecker.ExtractResult.EPlayReady)
                {
                    return GetMaxPos();
                }
                return 0;
            }
        }

        public uint CurrentPosition
        {
            get
            {
                if (this.m_cPlayState == LicenseGuard.LicenseChecker.ExtractResult.EPlayReady)
                {
                    return GetCurrentPos();
                }
                return 0;
            }
            set
            {
                // When the state is not EPlayReady the assignment is silently ignored, and the
                // boolean result of SetCurrentPos is always discarded.
                if (this.m_cPlayState == LicenseGuard.LicenseChecker.ExtractResult.EPlayReady)
                {
                    SetCurrentPos(value);
                }
            }
        }

        public int Volume
        {
            get
            {
                if (this.m_cPlayState == LicenseGuard.LicenseChecker.ExtractResult.EPlayReady)
                {
                    return this.m_iVolume;
                }
                return 0;
            }
            set
            {
                // Only values from 0 to 10000 inclusive are accepted; for example, 12000 or -1 is
                // ignored and the previous value stays. The cache is updated before the native
                // call, so it keeps the new value even if SetVolume returns false.
                if (((this.m_cPlayState == LicenseGuard.LicenseChecker.ExtractResult.EPlayReady) && (value <= 10000)) && (value >= 0))
                {
                    this.m_iVolume = value;
                    SetVolume(value);
                }
            }
        }
    }
}

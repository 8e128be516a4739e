/*
 * Wraps native display calls for a touch-panel device: backlight switching, screen rotation
 * through ChangeDisplaySettingsEx, ClearType, simulated clicks and touch-event forwarding.
 * Rotation and the cursor setter both fill the same DisplaySettings block and pass it to
 * ChangeDisplaySettingsEx, using only its Orientation field. Touch events come from a
 * CMouseHookCore that the constructor subscribes to. They reach ONTouch_MouseClick subscribers
 * only between Touch_MouseClickStart and Touch_MouseClickStop. The dialog methods launch an
 * external process and can optionally wait for it to exit.
 */
using System;
using System.Runtime.InteropServices;
using D = System.Diagnostics;

namespace CalnoRix
{
    public class CDisplay
    {
        #region Enum
        /// <summary>
        /// 켜고 끄고 선언
        /// </summary>
        public enum OnOff
        {
            OFF = 0,
            ON = 1
        }

        /// <summary>
        /// ROT270 is 4, not 3, because these values are passed unchanged as the Orientation flag of
        /// ChangeDisplaySettingsEx, which uses the Windows CE DMDO_ bit values rather than a
        /// sequence.
        /// </summary>
        public enum ROT
        {
            ROT0 = 0,
            ROT90 = 1,
            ROT180 = 2,
            ROT270 = 4
        }

        public enum MOUSESTATECODE
        {
            /// <summary>
            /// 터치가 Down 되었을때
            /// </summary>
            MOUSE_DOWN,
            /// <summary>
            /// 터치가 Up 되었을때
            /// </summary>
            MOUSE_UP

        }
        #endregion

        #region Structure
        /// <summary>
        /// Mirrors the native DEVMODE layout field by field, and the Reserved fields pad out
        /// members this class never sets. Field order and sizes must not change, or Orientation
        /// will land at the wrong offset when the struct is marshaled.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        private struct DisplaySettings
        {

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string DeviceName;
            public short SpecVersion;
            public short DriverVersion;
            public short Size;
            public short DriverExtra;
            public uint Fields;

            public short Reserved2;
            public short Reserved3;
            public short Reserved4;
            public short Reserved5;
            public short Reserved6;
            public short Reserved7;
            public short Reserved8;
            public short Reserved9;
            public short Reserved10;
            public short Reserved11;
            public short Reserved12;
            public short Reserved13;
            public short Reserved14;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string FormName;
            public short Reserved15;
            public uint Reserved16;
            public uint Reserved17;
            public uint Reserved18;
            public uint Reserved19;
            public uint Reserved20;
            public uint Orientation;
        }
        #endregion

        #region Declare
        const uint DM_DISPLAYORIENTATION = 0x00800000;

        const uint HKEY_CURRENT_USER = 0x80000001;
        const int SPI_GETCLEARTYPE = 74;
        const int SPI_SETCLEARTYPE = 75;

        const uint MOUSEEVENTF_LEFTDOWN = 0x0002;
        const uint MOUSEEVENTF_LEFTUP = 0x0004;

        #endregion

        int _iDeviceID;

        /// <summary>
        /// Holds the last value written through MouseCursor. It starts as ON in the constructor,
        /// and the getter reports this cached value rather than asking the device.
        /// </summary>
        private OnOff _MouseCursorStaus;

        private CMouseHookCore _MouseHookCore;

        #region Import Functions
        [DllImport("BacklightControl.dll", EntryPoint="Backlight_Control", SetLastError=true)]
        private static extern int Backlight_Control(
            int bValue);

        [DllImport("BacklightControl.dll", EntryPoint="Backlight_ControlStatus",SetLastError=true)]
        private static extern bool Backlight_ControlStatus();

        [DllImport("BacklightControl.dll", EntryPoint="Backlight_SetTime", SetLastError=true)]
        private static extern bool Backlight_SetTime(int iTime);

        [DllImport("coredll.dll", EntryPoint="ChangeDisplaySettingsEx",  SetLastError=true)]
        private static extern int ChangeDisplaySettingsEx(string lpszDeviceName, ref DisplaySettings lpDevMode, IntPtr hwnd, uint dwflags, IntPtr lParam);

        [DllImport("coredll.dll", EntryPoint="RegFlushKey",SetLastError=true)]
        private static extern int RegFlushKey(uint hKey);

        [DllImport("coredll.dll", EntryPoint="SystemParametersInfo")]
        private static extern int SystemParametersInfo(int uiAction, int uiParam, out int pvParam, int fWinIni);

        [DllImport("coredll.dll", EntryPoint="SystemParametersInfo")]
        private static extern int SystemParametersInfo(int uiAction, int uiParam, IntPtr pvParam, int fWinIni);

        [DllImport("coredll.dll", EntryPoint="mouse_event")]
        private static extern void mouse_event(uint a, uint b, uint c, int d, int e);

        [DllImport("coredll.dll", EntryPoint="SetCursorPos")]
        private static extern int SetCursorPos(int X, int Y);

        #endregion


        public void BacklightControl(OnOff status)
        {
            Backlight_Control((int)status);
        }

        /// <summary>
        /// Returns ON both when the native call reports true and when the call throws, for example
        /// if the DLL cannot be loaded, so callers cannot tell a failure from a lit backlight.
        /// </summary>
        public OnOff BacklightOnOffStatus
        {
            get
            {
                try
                {
                    if (Backlight_ControlStatus() == true)
                        return OnOff.ON;
                    else
                        return OnOff.OFF;

                }
                catch (Exception e)
                {
                    e.ToString();
                    return OnOff.ON;
                }
            }
        }

        public void BacklightControlSetTime(int iTime)
        {
            Backlight_SetTime(iTime);
        }

        public void BacklightControlDialogBox()
        {
            // Starts the process and returns immediately without waiting for it.
            D::Process.Start(Licensing.ProtectedAssembly.DecodeString(6728), Licensing.ProtectedAssembly.DecodeString(6770));
        }
        public bool BacklightControlDialogBox(int iTimeOutMilliseconds)
        {
            bool bReturnValue = false;
            // A timeout of 0 waits with no limit and then returns true. Any other value returns
            // WaitForExit's result, which is false if the process is still running when the time
            // runs out; the process is left open in that case.
            D::Process oApp = D::Process.Start(Licensing.ProtectedAssembly.DecodeString(6728), Licensing.ProtectedAssembly.DecodeString(6770));
            //무한정지
            if (iTimeOutMilliseconds == 0)
            {
                oApp.WaitForExit();
                bReturnValue = true;
            }
            else
            {
                bReturnValue = oApp.WaitForExit(iTimeOutMilliseconds);
            }
            oApp.Close();
            return bReturnValue;
        }

        /// <summary>
        /// Applies a rotation immediately and, when asked, also records it in the registry so it
        /// can be restored later.
        /// </summary>
        private void setROTinternal(ROT rotation, bool saveToRegistry)
        {
            DisplaySettings lpDevMode = new DisplaySettings();

            // Size tells the driver how large the structure is, and Fields holds only
            // DM_DISPLAYORIENTATION, so Orientation is the only member the call reads.
            lpDevMode.Size = (short)Marshal.SizeOf(typeof(DisplaySettings));
            lpDevMode.Fields = DM_DISPLAYORIENTATION;
            lpDevMode.Orientation = (uint)rotation;

            // The result of the call is ignored, so a rejected rotation goes unreported.
            ChangeDisplaySettingsEx(Licensing.ProtectedAssembly.DecodeString(5159), ref lpDevMode, System.IntPtr.Zero, 0, System.IntPtr.Zero);
            if (saveToRegistry)
            {
                int iRotDeg = 0;
                // The registry stores degrees rather than the enum's flag value. For example,
                // ROT270 (4) is saved as 270.
                switch (rotation)
                {
                    case ROT.ROT0: iRotDeg = 0; break;
                    case ROT.ROT90: iRotDeg = 90; break;
                    case ROT.ROT180: iRotDeg = 180; break;
                    case ROT.ROT270: iRotDeg = 270; break;
                }

                Microsoft.Win32.Registry.SetValue(Licensing.ProtectedAssembly.DecodeString(6804), Licensing.ProtectedAssembly.DecodeString(6868), iRotDeg);

                // Flushes HKEY_CURRENT_USER so the value just written is committed to storage and
                // not only held in memory.
                RegFlushKey(HKEY_CURRENT_USER);


            }
        }

        public void SetLCDRotation(ROT rotation)
        {
            setROTinternal(rotation, false);
        }
        public void SetLCDRotation_Save(ROT rotation)
        {
            setROTinternal(rotation, true);
        }

        public OnOff MouseCursor
        {
            set
            {
                // The state is stored before the native call, and the call's result is ignored, so
                // the getter returns the requested value whether or not the driver accepted it.
                _MouseCursorStaus = value;

                DisplaySettings lpDevMode = new DisplaySettings();
                lpDevMode.Size = (short)Marshal.SizeOf(typeof(DisplaySettings));
                lpDevMode.Fields = DM_DISPLAYORIENTATION;
                // Sends one of two fixed Orientation codes through the same
                // ChangeDisplaySettingsEx path used for rotation, choosing the code by the
                // requested state.
                if (_MouseCursorStaus == OnOff.OFF)
                    lpDevMode.Orientation = 0x3375;
                else
                    lpDevMode.Orientation = 0x7753;

                ChangeDisplaySettingsEx(Licensing.ProtectedAssembly.DecodeString(5159), ref lpDevMode, System.IntPtr.Zero, 0, System.IntPtr.Zero);
            }
            get { return _MouseCursorStaus; }
        }

        #region 폰트 Cleartype
        /// <summary>
        /// 폰트 Cleartype
        /// </summary>
        public bool SystemFontClearType
        {
            set
            {
                // Any true value is sent as a nonzero uiParam (-1). Because fWinIni is 0, the
                // change is not asked to be saved or broadcast to other windows.
                SystemParametersInfo(SPI_SETCLEARTYPE, value ? -1 : 0, IntPtr.Zero, 0);
            }

            get
            {
                int val = 0;
                // Any nonzero value read back counts as enabled.
                SystemParametersInfo(SPI_GETCLEARTYPE, 0, out val, 0);
                return val != 0;
            }
        }
        #endregion 폰트 Cleartype

        #region Control 폼 Point
        /// <summary>
        /// Control 폼 Point
        /// </summary>
        /// <param name="ctrl"></param>
        /// <returns></returns>
        public System.Drawing.Point GetPositionInForm(System.Windows.Forms.Control ctrl)
        {
            // Adds the Location of each parent up to, but not including, the first Form. For a
            // button at (5,5) inside a panel at (10,20) on a form, the result is (15,25); a direct
            // child of the form returns its own Location. A Form ancestor is required, because if
            // the chain ends without one, container becomes null and reading its Location throws.
            System.Drawing.Point p = ctrl.Location;
            for (
                System.Windows.Forms.Control container = ctrl.Parent;
                !(container is System.Windows.Forms.Form);
                container = container.Parent
            )
            {
                System.Drawing.Point q = container.Location;
                p.Offset(q.X, container.Location.Y);
            }
            return p;
        }
        #endregion Control 폼 Point

        #region 마우스 클릭
        public void MouseClick(int iXpos, int iYpos)
        {
            // The cursor is moved first because mouse_event is given no coordinates and no
            // absolute or move flags, so the down/up pair clicks wherever the cursor currently is.
            SetCursorPos(iXpos, iYpos);
            mouse_event(MOUSEEVENTF_LEFTDOWN, 0, 0, 0, 0);
            mouse_event(MOUSEEVENTF_LEFTUP, 0, 0, 0, 0);
        }

        public delegate void Touch_MouseClick(int iMouse, int iXPos, int iYPos);
        /// <summary>
        /// Raised for each hooked touch event with the state as an int and the touch coordinates.
        /// It fires only while the hook is running.
        /// </summary>
        public event Touch_MouseClick ONTouch_MouseClick;

        #endregion

        #region Constructor
        /// <summary>
        /// 생성자
        /// </summary>
        public CDisplay(int DeviceID)
        {
            this._MouseCursorStaus = OnOff.ON;
            // The hook is created and subscribed here but not started, so no events arrive until
            // Touch_MouseClickStart is called.
            _MouseHookCore = new CMouseHookCore();
            _iDeviceID = DeviceID;

            _MouseHookCore.OnMouseEvent += new CMouseHookCore.MouseEventHandler(DisplayMouseEvent);


        }
        #endregion


        private void DisplayMouseEvent(CMouseHookCore.MouseEventInfo e)
        {
            // Events that arrive with no subscriber attached are dropped.
            if (ONTouch_MouseClick != null)
            {
                ONTouch_MouseClick((int)e.eMouseState, e.iXpos, e.iYPos);
            }
        }

        public bool Touch_MouseClickStart()
        {
            // Always returns true; whether the hook actually started is not checked.
            _MouseHookCore.Start();
            return true;
        }

        public void Touch_MouseClickStop()
        {
            _MouseHookCore.Stop();
        }


    }
}

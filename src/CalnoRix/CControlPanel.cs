/*
 * Opens system settings dialogs and the touch-calibration tool as external processes, and sets or
 * syncs the clock. Each dialog has a fire-and-forget overload and a timed overload that uses the
 * same wait rule: 0 waits with no limit. SetSystemDateTime writes the local time and then re-bases
 * SystemClock, which GetSystemDateTime reads. SystemClock computes the current time from the
 * DateTime captured at its last base point plus the tick-count milliseconds elapsed since then.
 */
using System;
using System.Runtime.InteropServices;

namespace CalnoRix
{
    public class CControlPanel
    {
        #region Structure Defines

        /// <summary>
        /// SystemTime 구조
        /// </summary>
        private struct SystemTime
        {
            /// <summary>
            /// The fields must stay in this order with these ushort sizes, because the struct is
            /// passed by reference to SetLocalTime and is expected to match the native SYSTEMTIME
            /// layout.
            /// </summary>
            public ushort Year;
            public ushort Month;
            public ushort DayOfWeek;
            public ushort Day;
            public ushort Hour;
            public ushort Minute;
            public ushort Second;
            public ushort Milliseconds;
        }

        #endregion 

        #region Import Function
        [DllImport("\\Windows\\SmartSntpCore.dll", EntryPoint="SyncDateTime")]
        private static extern bool SntpSyncDateTime();

        [DllImport("\\Windows\\SmartSntpCore.dll", EntryPoint="SyncDateTimeServer")]
        private static extern bool SyncDateTimeServer(string strTimeServer);

        [DllImport("coredll.dll", EntryPoint="SetLocalTime")]
        private static extern bool SetLocalTime([In] ref SystemTime lpSystemTime);

        [DllImport("coredll.dll", EntryPoint="GetLocalTime")]
        private static extern void GetLocalTime(out SystemTime lpSystemTime);
        #endregion 

        #region 터치 보정
        /// <summary>
        /// 터치보정
        /// </summary>
        public void TouchCalibration()
        {
            System.Diagnostics.Process.Start(Licensing.ProtectedAssembly.DecodeString(6900), Licensing.ProtectedAssembly.DecodeString(5378));
            // A CIPSetting built with 3 is saved right after the tool is launched. In this
            // overload that happens without waiting, so it can run while the calibration tool is
            // still open.
            CIPSetting oIP = new CIPSetting(3);
            oIP.Save();
        }
        public bool TouchCalibration(int iTimeOutMilliseconds)
        {
            bool bReturnValue = false;
            System.Diagnostics.Process oApp = System.Diagnostics.Process.Start(Licensing.ProtectedAssembly.DecodeString(6900), Licensing.ProtectedAssembly.DecodeString(5378));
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
            // In the timed overload the save runs only after the wait ends, whether the tool
            // exited or the timeout expired.
            CIPSetting oIP = new CIPSetting(3);
            oIP.Save();
            oApp.Close();
            return bReturnValue;
        }
        #endregion 터치 보정

        #region  시스템 시간 설정
        /// <summary>
        /// 시스템 시간 설정
        /// </summary>
        public void DateTimeSet()
        {
            System.Diagnostics.Process.Start(Licensing.ProtectedAssembly.DecodeString(6728), Licensing.ProtectedAssembly.DecodeString(6962));
        }

        public bool DateTimeSet(int iTimeOutMilliseconds)
        {
            bool bReturnValue = false;
            // Same wait rule as the other dialogs: 0 blocks until the process exits and returns
            // true, and any other value returns false if the process outlives the timeout.
            System.Diagnostics.Process oApp = System.Diagnostics.Process.Start(Licensing.ProtectedAssembly.DecodeString(6728), Licensing.ProtectedAssembly.DecodeString(6962));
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
        #endregion

        #region  시스템 메모리 설정
        /// <summary>
        /// 시스템 메모리 설정
        /// </summary>
        public void SystemMemorySet()
        {
            System.Diagnostics.Process.Start(Licensing.ProtectedAssembly.DecodeString(6728), Licensing.ProtectedAssembly.DecodeString(6998));
        }

        public bool SystemMemorySet(int iTimeOutMilliseconds)
        {
            bool bReturnValue = false;
            System.Diagnostics.Process oApp = System.Diagnostics.Process.Start(Licensing.ProtectedAssembly.DecodeString(6728), Licensing.ProtectedAssembly.DecodeString(6998));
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
        #endregion

        #region  시스템 볼륨 설정
        public void SystemVolumeSet()
        {
            System.Diagnostics.Process.Start(Licensing.ProtectedAssembly.DecodeString(6728), Licensing.ProtectedAssembly.DecodeString(7032));
        }

        public bool SystemVolumeSet(int iTimeOutMilliseconds)
        {
            bool bReturnValue = false;
            System.Diagnostics.Process oApp = System.Diagnostics.Process.Start(Licensing.ProtectedAssembly.DecodeString(6728), Licensing.ProtectedAssembly.DecodeString(7032));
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
        #endregion

        #region  시스템시간과 NTP서버 동기화하기
        /// <summary>
        /// 시스템시간과 NTP서버 동기화하기
        /// </summary>
        /// <returns></returns>
        public bool SyncDateTime()
        {
            // The server used is whatever the native library is configured with, unlike the
            // overload that takes a server name; SystemClock is re-based the same way.
            bool bReturnValue = SntpSyncDateTime();
            SystemClock.Capture();
            return bReturnValue;
        }
        
        public bool SyncDateTime(string strTimeserver)
        {
            bool bReturnValue = SyncDateTimeServer(strTimeserver);
            SystemClock.Capture();
            return bReturnValue;
        }
        #endregion

        #region  시스템 시간을 설정
        public void SetSystemDateTime(System.DateTime setDateTime)
        {
            
            SystemTime oSystime;
            oSystime.Year = (ushort)setDateTime.Year;
            oSystime.Month = (ushort)setDateTime.Month;
            // DateTime.DayOfWeek counts Sunday as 0, which is the same numbering SYSTEMTIME uses,
            // so a plain cast is enough.
            oSystime.DayOfWeek = (ushort)setDateTime.DayOfWeek;
            oSystime.Day = (ushort)setDateTime.Day;
            oSystime.Hour = (ushort)setDateTime.Hour;
            oSystime.Minute = (ushort)setDateTime.Minute;
            oSystime.Second = (ushort)setDateTime.Second;
            oSystime.Milliseconds = (ushort)setDateTime.Millisecond;
            SetLocalTime(ref oSystime);

            // Re-bases SystemClock on the new time. Without this, GetSystemDateTime would keep
            // counting from the base captured before the clock changed.
            SystemClock.Capture();

        }
 
        public System.DateTime GetSystemDateTime()
        {
            // Reads the tick-based SystemClock rather than querying the OS clock on each call.
            return SystemClock.GetSystemTime();
        }
        #endregion
        
        /// <summary>
        /// Shared static state: a base DateTime and the tick count captured with it. Every call to
        /// GetSystemTime derives the current time from these two values.
        /// </summary>
        internal static class SystemClock
        {
            private static DateTime tickReset;
            private static int baseStartTime;
            private static DateTime systemDateTimeEx;


            /// <summary>
            /// Takes the first base point the first time the class is used, so GetSystemTime works
            /// even before Capture has been called.
            /// </summary>
            static SystemClock()
            {
                tickReset = System.DateTime.Now ;
                baseStartTime = Environment.TickCount;
            }

            public static void Capture()
            {
                SystemTime oSystime;
                GetLocalTime(out oSystime);
                tickReset = new System.DateTime(oSystime.Year, oSystime.Month, oSystime.Day, oSystime.Hour, oSystime.Minute, oSystime.Second, oSystime.Milliseconds);
                baseStartTime = Environment.TickCount;
            }

            /// <summary>
            /// Holds the previous result. It starts at the default DateTime, whose second and
            /// millisecond are both 0.
            /// </summary>
            private static System.DateTime oldDateTime;
            public static System.DateTime GetSystemTime()
            {
                // Current time is the base plus the elapsed tick milliseconds. For example, a base
                // of 12:00:00.000 with 1500 ms elapsed gives 12:00:01.500.
                systemDateTimeEx = tickReset.AddMilliseconds(Environment.TickCount - baseStartTime);

                //시스템 밀리세컨드 오류를 검증하기 위해 로직을, 규칙에 방해가 되는 로직이지만 추가합니다.
                //아마도 시스템은 타이머 인터럽트의 경우 커널모드에 갖기 때문에, 인터럽트가 발생해서, 전달전에 콘텍스트 스위칭을 하게 되는데, 
                // 이때의 시작시간이 변경되어, 시작시간 초 < 종료시간 밀리세컨드 구해져 시스템 시간 초 > 시스템 시간 밀리세컨드로 결과가 나오게 되는 이상증상이 
                //만들어내기 때문에 로직을 추가 합니다.
                if ((systemDateTimeEx.Second == oldDateTime.Second))
                {
                    // If the second has not changed but the millisecond went backwards, the result
                    // is moved forward one second. For example, a previous value of 12:00:05.990
                    // followed by 12:00:05.010 becomes 12:00:06.010.
                    if ((systemDateTimeEx.Millisecond < oldDateTime.Millisecond))
                    {
                        systemDateTimeEx = systemDateTimeEx.AddSeconds(1);
                    }

                }
                // The adjusted value is remembered, so the next call is compared against what was
                // actually returned.
                oldDateTime = systemDateTimeEx;
                return systemDateTimeEx;
            }

        }
    }
    
}

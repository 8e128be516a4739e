/*
 * Opens control-panel applets and the touch calibration tool, syncs the clock over SNTP through
 * SmartSntpCore.dll, and sets or reads the local time. Each dialog has a form that returns at once
 * and a form that waits, where a timeout of 0 means waiting until the applet closes.
 * SetSystemDateTime writes the clock with SetLocalTime and then rebases SystemClock.
 * GetSystemDateTime reads SystemClock, which adds the elapsed tick count to a stored base time
 * instead of asking the OS on each call.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace CalnoRix
{
    /// <summary>
    /// Control Panel 제어
    /// </summary>
    public class CControlPanel
    {
        #region ControlPanel

        /// <summary>Touch Screen 조정 팝업을 띄운다.</summary>
        public void TouchCalibration()
        {
            string strPath = @"\Windows\TouchCalibration.exe";
            // Starts the calibration tool and returns immediately, without waiting and without the
            // SaveIpSettings step of the timed overload.
            Process procPowerCpl = Process.Start(strPath, "");
        }

        /// <summary>Touch Screen 조정 팝업을 띄운다.</summary>
        /// <param name="iTimeOutMilliseconds">Process Start 후 유지시간(0으로 설정시 유지한다.)</param>
        /// <returns>true: 제시간내 종료시, false: 제시간 종료못하는 경우 </returns>
        public bool TouchCalibration(int iTimeOutMilliseconds)
        {
            bool bResult = false;

            string strPath = @"\Windows\TouchCalibration.exe";
            Process procPowerCpl = Process.Start(strPath, "");
            if (iTimeOutMilliseconds == 0)
            {
                procPowerCpl.WaitForExit();
                bResult = true;
            }
            else
            {
                bResult = procPowerCpl.WaitForExit(iTimeOutMilliseconds);

            }

            // Runs after the wait whether or not the tool exited in time; no other dialog method
            // makes this call.
            SaveIpSettings();

            return bResult;
        }

        /// <summary>
        /// 사용자에 의한 날짜 시간 설정 대화상자를 화면에 출력한다.
        /// </summary>
        public void DateTimeSet()
        {
            string strPath;
            strPath = @"\Windows\ctlpnl.exe";
            Process procPowerCpl = Process.Start(strPath, "cplmain.cpl,13,0");
        }

        /// <summary>
        /// 사용자에 의한 날짜 시간 설정 대화상자를 화면에 출력한다.
        /// </summary>
        /// <param name="iTimeOutMilliseconds">Process Start 후 유지시간(0으로 설정시 유지한다.)</param>
        /// <returns>true: 제시간내 종료시, false: 제시간 종료못하는 경우</returns>
        public bool DateTimeSet(int iTimeOutMilliseconds)
        {
            bool bResult = false;

            string strPath;
            strPath = @"\Windows\ctlpnl.exe";
            Process procPowerCpl = Process.Start(strPath, "cplmain.cpl,13,0");
            if (iTimeOutMilliseconds == 0)
            {
                procPowerCpl.WaitForExit();
                bResult = true;
            }
            else
            {
                bResult = procPowerCpl.WaitForExit(iTimeOutMilliseconds);

            }

            return bResult;
        }


        /// <summary>
        /// 사용자에 의한 메모리 할당 설정 대화상자를 화면에 출력한다.
        /// (스마트 PC를 리부팅 해야지만 할당된 메모리가 적용된다)
        /// </summary>
        public void SystemMemorySet()
        {
            string strPath;
            strPath = @"\Windows\ctlpnl.exe";
            Process procPowerCpl = Process.Start(strPath, "cplmain.cpl,6,1");
        }

        /// <summary>
        /// 사용자에 의한 메모리 할당 설정 대화상자를 화면에 출력한다.
        /// </summary>
        /// <param name="iTimeOutMilliseconds">Process Start 후 유지시간(0으로 설정시 유지한다.)</param>
        /// <returns>true: 제시간내 종료시, false: 제시간 종료못하는 경우</returns>
        /// <remarks>(스마트 PC를 리부팅 해야지만 할당된 메모리가 적용된다)</remarks>
        public bool SystemMemorySet(int iTimeOutMilliseconds)
        {
            bool bResult = false;

            string strPath;
            strPath = @"\Windows\ctlpnl.exe";
            Process procPowerCpl = Process.Start(strPath, "cplmain.cpl,6,1");
            if (iTimeOutMilliseconds == 0)
            {
                // Behaves like the other overloads' WaitForExit, but goes through WaitForProcess,
                // which casts the argument back to Process.
                WaitForProcess(procPowerCpl);
                bResult = true;
            }
            else
            {
                bResult = procPowerCpl.WaitForExit(iTimeOutMilliseconds);

            }

            return bResult;
        }

        /// <summary>
        /// 사용자에 의한 볼륨 설정 대화상자를 화면에 출력한다.
        /// </summary>
        public void SystemVolumeSet()
        {
            string strPath;
            strPath = @"\Windows\ctlpnl.exe";
            Process procPowerCpl = Process.Start(strPath, "cplmain.cpl,10,0");
        }

        /// <summary>
        /// 사용자에 의한 볼륨 설정 대화상자를 화면에 출력한다.
        /// </summary>
        /// <param name="iTimeOutMilliseconds">Process Start 후 유지시간</param>
        /// <returns>true: 제시간내 종료시, false: 제시간 종료못하는 경우</returns>
        public bool SystemVolumeSet(int iTimeOutMilliseconds)
        {
            bool bResult = false;

            string strPath;
            strPath = @"\Windows\ctlpnl.exe";
            Process procPowerCpl = Process.Start(strPath, "cplmain.cpl,10,0");
            // As in the other overloads, 0 waits without limit and returns true.
            if (iTimeOutMilliseconds == 0)
            {
                procPowerCpl.WaitForExit();
                bResult = true;
            }
            else
            {
                bResult = procPowerCpl.WaitForExit(iTimeOutMilliseconds);
            }

            return bResult;
        }
        #endregion

        #region SNTP
        /// <summary>
        /// EntryPoint binds the native SyncDateTime export under another managed name, leaving
        /// SyncDateTime free for the public overloads.
        /// </summary>
        [DllImport("\\Windows\\SmartSntpCore.dll", EntryPoint = "SyncDateTime")]
        private static extern bool SntpSyncDateTime();

        [DllImport("\\Windows\\SmartSntpCore.dll")]
        private static extern bool SyncDateTimeServer(string strNTPServerIp);

        /// <summary>
        /// SNTP 의 기본서버를 경유하여 시간을 동기화 합니다.
        /// </summary>
        public bool SyncDateTime()
        {
            // Returns the native result unchanged; the SystemClock base used by GetSystemDateTime
            // is not refreshed here.
            return SntpSyncDateTime();
        }

        /// <summary>
        /// SNTP 의 지정된 서버를 경유하여 시간을 동기화 합니다.
        /// </summary>
        public bool SyncDateTime(string strTimeserver)
        {
            return SyncDateTimeServer(strTimeserver);
        }
        #endregion

        #region DateTime

        [DllImport("coredll.dll")]
        private static extern bool SetLocalTime([In] ref SystemTime lpLocalTime);

        [DllImport("coredll.dll")]
        private static extern void GetLocalTime(out SystemTime lpLocalTime);

        /// <summary>
        /// Field order matches the native SYSTEMTIME layout of eight 16-bit values, which
        /// SetLocalTime and GetLocalTime marshal by position.
        /// </summary>
        private struct SystemTime
        {
            public UInt16 Year;
            public UInt16 Month;
            public UInt16 DayOfWeek;
            public UInt16 Day;
            public UInt16 Hour;
            public UInt16 Minute;
            public UInt16 Second;
            public UInt16 Milliseconds;
        }

        /// <summary>
        /// 날짜 / 시간 을 설정합니다.
        /// </summary>
        /// <param name="setDateTime"></param>
        public void SetSystemDateTime(DateTime setDateTime)
        {
            SystemTime systemTime;
            systemTime.Year = (UInt16)setDateTime.Year;
            systemTime.Month = (UInt16)setDateTime.Month;
            // DayOfWeek casts Sunday to 0, which matches SYSTEMTIME's numbering.
            systemTime.DayOfWeek = (UInt16)setDateTime.DayOfWeek;
            systemTime.Day = (UInt16)setDateTime.Day;
            systemTime.Hour = (UInt16)setDateTime.Hour;
            systemTime.Minute = (UInt16)setDateTime.Minute;
            systemTime.Second = (UInt16)setDateTime.Second;
            systemTime.Milliseconds = (UInt16)setDateTime.Millisecond;
            // The result of SetLocalTime is ignored. Resync follows so that GetSystemDateTime
            // counts from the newly set time rather than the old base.
            SetLocalTime(ref systemTime);
            SystemClock.Resync();
        }

        /// <summary>
        /// 날짜 / 시간 을 확보합니다.
        /// </summary>
        public DateTime GetSystemDateTime()
        {
            // The value comes from the tick-count baseline, not from the OS clock, so it reflects
            // clock changes only after a Resync.
            return SystemClock.GetNow();
        }

        /// <summary>
        /// Its static state is shared by every CControlPanel instance. baseTime and baseTickCount
        /// are captured together, at type initialization and again in Resync.
        /// </summary>
        internal static class SystemClock
        {
            static DateTime baseTime = DateTime.Now;
            static int baseTickCount = Environment.TickCount;
            public static void Resync()
            {
                baseTime = ReadDateTimeNow();
                baseTickCount = Environment.TickCount;
            }
            static DateTime currentTime;
            static DateTime lastTime;
            public static DateTime GetNow()
            {
                // Int subtraction wraps in unchecked arithmetic, so the elapsed time stays right
                // across a TickCount rollover for up to int.MaxValue milliseconds (about 24.8
                // days) since the base was taken.
                currentTime = baseTime.AddMilliseconds(Environment.TickCount - baseTickCount);
                // If the result has the same seconds value as the previous reading but a smaller
                // millisecond part, one second is added. For example, a last reading of
                // 10:00:05.900 and a computed 10:00:05.100 give 10:00:06.100. lastTime starts at
                // DateTime's default, whose Second is 0.
                if (currentTime.Second == lastTime.Second)
                {
                    if (currentTime.Millisecond < lastTime.Millisecond)
                    {
                        currentTime = currentTime.AddSeconds(1);
                    }
                }
                // The adjusted value is stored, so the next reading is compared against it.
                lastTime = currentTime;
                return currentTime;
            }

            static internal DateTime ReadDateTimeNow()
            {
                // Resync calls this after SetLocalTime, so the new base is the clock's newly set
                // value.
                return DateTime.Now;
            }
        }
        #endregion
        #region Helpers

        static internal void SaveIpSettings()
        {
            // Called only from the timed TouchCalibration overload, after the tool's wait ends.
            CIPSetting.RegSave();
        }

        /// <summary>
        /// Takes object and casts it, so an argument other than a Process throws
        /// InvalidCastException; the wait has no timeout.
        /// </summary>
        static internal void WaitForProcess(object process)
        {
            ((Process)process).WaitForExit();
        }
        #endregion

    }
}

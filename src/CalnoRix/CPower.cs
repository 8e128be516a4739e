/*
 * Forces a device restart in three steps: it marks the reboot as clean, requests a forced reset
 * power state, and then issues a kernel IO control. The last step runs only if the earlier calls
 * return. None of the native results are checked.
 */
using System;
using System.Runtime.InteropServices;


namespace CalnoRix
{
    /// <summary>
    /// Cpower Class
    /// </summary>
    public class CPower
    {
        #region Import Function

        [DllImport("coredll.dll", EntryPoint="SetSystemPowerState", SetLastError=true)]
        private static extern int SetSystemPowerState(string psState, int StateFlags, int Options);

        [DllImport("coredll.dll", EntryPoint="SetCleanRebootFlag", SetLastError=true)]
        private static extern int SetCleanRebootFlag();
        //DWORD KernelIoControl( DWORD dwIoControlCode, LPVOID lpInBuf, DWORD nInBufSize, LPVOID lpOutBuf, DWORD nOutBufSize, LPDWORD lpBytesReturned
        [DllImport("coredll.dll", EntryPoint="KernelIoControl", SetLastError=true)]
          private static extern bool KernelIoControl(  
            int dwIoControlCode, 
            IntPtr lpInBuf, 
            int nInBufSize, 
            byte[] lpOutBuf, 
            int nOutBufSize, 
            ref int lpBytesReturned);

        #endregion

        #region Control 변수
        internal static int IoctlDeviceType = 257;
        internal static int IoctlMethod = 0;
        internal static int IoctlAccess = 0;

        /// <summary>
        /// Built with the standard CTL_CODE bit layout: device type in bits 16 and up, access at
        /// bit 14, function 15 at bit 2, and the method in the low bits. With device 257 this gives
        /// 257&lt;&lt;16 | 15&lt;&lt;2 = 0x0101003C.
        /// </summary>
        internal static int IoctlCode = IoctlDeviceType << 16 | IoctlAccess << 14 | 15 << 2 | IoctlMethod;


        #endregion //Control 변수
        public void ReBoot()
        {

            // Runs before the power-state request so the flag is already set when the reset
            // begins.
            SetCleanRebootFlag();

            SetSystemPowerState(null, /* POWER_STATE_RESET */ 0x00800000, /*POWER_FORCE*/0x00001000);
            int iReturn = 0;
            byte[] bout = new byte[1];


            // Passes an output size of 0, so the one-byte buffer is never written, and the return
            // value is ignored.
            CPower.KernelIoControl(IoctlCode, IntPtr.Zero, 0, bout, 0, ref iReturn);

        }
    }
}

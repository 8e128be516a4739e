/*
 * Reboots the device by one of three native routes, chosen at run time from
 * LicenseGuard.GetLicenseStatus. The static constructor builds the kernel IOCTL code once, before
 * any instance is used, and ReBoot uses that code only on the IOCTL route. Any other status
 * returns without doing anything.
 */
using System;
using System.Runtime.InteropServices;
using Licensing;

namespace CalnoRix
{
    /// <summary>
    /// PowerCDevice.IOControl 제어
    /// </summary>
    public class CPower
    {
        [DllImport("coredll.dll", SetLastError = true)]
        private static extern int SetCleanRebootFlag();

        [DllImport("coredll.dll", SetLastError = true)]
        private static extern bool KernelIoControl(int dwIoControlCode,
            IntPtr lpInBuf,
            int nInBufSize,
            byte[] lpOutBuf,
            int nOutBufSize,
            ref int lpBytesReturned);

        [DllImport("coredll.dll", SetLastError = true)]
        private static extern int SetSystemPowerState(string psState, int StateFlags, int Options);

        [DllImport("REBOOT.DLL", SetLastError = true)]
        private static extern void Reboot();

        static internal int ioctlMethod;

        static internal int ioctlAccess;
        static internal int ioctlDeviceType;

        static internal int RebootIoctlCode;

        static CPower()
        {
            ioctlMethod = 0;
            ioctlAccess = 0;
            ioctlDeviceType = (256 | 1);
            // With device type 257 shifted left 16 (0x01010000), access and method 0, and 0x3C
            // ORed in unshifted, RebootIoctlCode becomes 0x0101003C.
            RebootIoctlCode = (ioctlDeviceType << 16) | (ioctlAccess << 14) | (0x3c) | ioctlMethod;
        }

        /// <summary>
        /// 스마트 PC 를 리부팅 합니다.
        /// </summary>
        public void ReBoot()
        {
            LicenseGuard.LicenseStatus rebootType;
            switch (rebootType = LicenseGuard.GetLicenseStatus())
            {
                case LicenseGuard.LicenseStatus.IOCTL:
                    int bytesReturned = 0;
                    byte[] outBuffer = new byte[1];
                    // The clean-reboot flag is set before the kernel call. The call gets no input
                    // and an output size of 0, so outBuffer is never written, and all native
                    // results are ignored.
                    SetCleanRebootFlag();
                    KernelIoControl(RebootIoctlCode, IntPtr.Zero, 0, outBuffer, 0, ref bytesReturned);
                    break;
                case LicenseGuard.LicenseStatus.SETSYSTEMPOWERSTATE_Warm:
                    SetSystemPowerState(null, 0x800000, 0x1000);
                    break;
                case LicenseGuard.LicenseStatus.REBOOT_Reboot:
                    Reboot();
                    break;
                default:
                    break;
            }
            return;
        }
    }
}

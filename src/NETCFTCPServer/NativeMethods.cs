/*
 * Checks a device reached through the stream name "ICF1:" and, when it replies as expected, copies
 * embedded resources into files under \Windows. Each check opens the device with CreateFile, sends
 * a control code with DeviceIoControl, reads the 72-byte reply as Unicode text and compares it
 * with fixed identifier strings. ConfigParam_SW_IsPlayOrStop runs the GetDeviceIDOriginal check
 * first and extracts DLL resources only once per process, guarded by the static ISSHOWDEBUG flag.
 * ConfigParam_SW_Language writes one of four images to \Windows\Loading.gif, and
 * ConfigParam_SW_IsPlayOrStop2 maps the replies to a second control code onto CPlayResult values.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.IO;
using System.Windows.Forms;

namespace NETCFTCPServer
{
    partial class NativeMethods
    {
        /// <summary>
        /// Control codes sent to the device: the first is used by GetDeviceIDOriginal, the second
        /// by ConfigParam_SW_IsPlayOrStop2.
        /// </summary>
        private const uint IOCTL_GET_DEVICE_ID  = 0x1002;
        private const uint IOCTL_GET_DEVICE_ID2 = 0x1100;
        /// <summary>
        /// Expected replies, each 36 characters long, matching the 72-byte reply buffers read as
        /// UTF-16 (36 × 2 = 72).
        /// </summary>
        private const string DEVICE_ID_STRING = "73878E42-2C81-4944-945E-CC7C55966265";
        private const string DEVICE_ID_STRING2 = "77FD6DA1-AA6B-49f4-AE89-D300B9FFC05D";
        private const string DEVICE_ID_STRING3 = "77762EAB-A68E-48f8-B20F-0AE9210A061C";
        /// <summary>
        /// Access, share and creation values in the form the Win32 CreateFile API takes; the checks
        /// open with read plus write access, no sharing and OPEN_EXISTING.
        /// </summary>
        private const UInt32 GENERIC_READ = 0x80000000;
        private const UInt32 GENERIC_WRITE = 0x40000000;
        private const UInt32 GENERIC_EXECUTE = 0x20000000;
        private const UInt32 GENERIC_ALL = 0x10000000;
        private const UInt32 FILE_SHARE_READ = 0x00000001;  
        private const UInt32 FILE_SHARE_WRITE = 0x00000002;
        private const UInt32 FILE_SHARE_DELETE = 0x00000004;
        private const uint CREATE_NEW = 1;

        private const uint CREATE_ALWAYS = 2;
        private const UInt32 OPEN_EXISTING = 3;
        private const uint OPEN_ALWAYS = 4;
        private const uint TRUNCATE_EXISTING = 5;


        /// <summary>
        /// Platform invokes into coredll, the Windows CE core library that exports these Win32
        /// calls.
        /// </summary>
        [DllImport("coredll", EntryPoint = "CreateFile")]
        static extern IntPtr CreateFile(string lpFileName, UInt32 dwDesiredAccess,
        UInt32 dwShareMode, IntPtr lpSecurityAttributes, UInt32 dwCreationDisposition,
        UInt32 dwFlagsAndAttributes, IntPtr hTemplateFile);

        [DllImport("coredll", EntryPoint = "CloseHandle")]
        static extern int CloseHandle(IntPtr hObject);

        [DllImport("coredll", EntryPoint = "DeviceIoControl")]
        static extern int DeviceIoControl(
            IntPtr hDevice,
            uint dwIoControlCode,
            IntPtr lpInBuffer,
            uint nInBufferSize,
            byte[] lpOutBuffer,
            uint nOutBufferSize,
            byte[] lpBytesReturned,
            IntPtr lpOverlapped
        );

        /// <summary>
        /// Becomes true as soon as extraction starts in ConfigParam_SW_IsPlayOrStop, so later calls
        /// in the same process skip it even if the first attempt threw.
        /// </summary>
        static bool ISSHOWDEBUG = false;

        /// <summary>
        /// Returns true only when the device opens, the control call succeeds and a reply equals
        /// DEVICE_ID_STRING; every path after a successful open closes the handle before returning.
        /// </summary>
        public static bool GetDeviceIDOriginal()
        {
            IntPtr hDevice;
            byte[] lpBytesReturned;
            String str = "";

            lpBytesReturned = new byte[72];

            hDevice = CreateFile("ICF1:", GENERIC_READ | GENERIC_WRITE, 0, IntPtr.Zero, OPEN_EXISTING, 0, IntPtr.Zero);
            // CreateFile signals failure with INVALID_HANDLE_VALUE, which casts to -1; the user
            // sees a message box and the check reports false.
            if ((int)hDevice == -1)
            {
                MessageBox.Show("Cannot Load CalnoRix:");
                return false;
            }

            if (DeviceIoControl(hDevice, IOCTL_GET_DEVICE_ID, IntPtr.Zero, 0, null, 0, lpBytesReturned, IntPtr.Zero) == 0)
            {
                CloseHandle(hDevice);
                return false;
            }

            // Decodes all 72 bytes into 36 characters; because the comparison is exact, the whole
            // buffer must hold the identifier, and any leftover zero bytes would show up as '\0'
            // characters that never match.
            str = System.Text.Encoding.Unicode.GetString(lpBytesReturned, 0, 72);
            if (str == (DEVICE_ID_STRING))
            {
                CloseHandle(hDevice);
                return true;
            }

            // When the first reply does not match, the same control code is sent again with the
            // buffer passed in the output position, and its contents are decoded and compared once
            // more.
            if (DeviceIoControl(hDevice, IOCTL_GET_DEVICE_ID, IntPtr.Zero, 0, lpBytesReturned, 0, null, IntPtr.Zero) == 0)
            {
                CloseHandle(hDevice);
                return false;
            }

            str = System.Text.Encoding.Unicode.GetString(lpBytesReturned, 0, 72);
            CloseHandle(hDevice);
            return str == (DEVICE_ID_STRING);
        }

        /// <summary>
        /// Returns Excepction when the device check fails and Success otherwise, including when
        /// writing any of the files throws.
        /// </summary>
        public static CResult ConfigParam_SW_IsPlayOrStop()
        {
            if (GetDeviceIDOriginal() == false)
            {
                return CResult.Excepction;
            }

            try
            {
                if (! ISSHOWDEBUG)
                {
                    ISSHOWDEBUG = true;

                    // FileMode.Create replaces an existing file of the same name, so every run
                    // that reaches here overwrites these DLLs with the embedded copies.
                    FileStream FileMenu = new FileStream("\\Windows\\AnimatedGIFDLL.dll", FileMode.Create);
                    FileMenu.Write(Resources.AnimatedGIFDLL, 0, Resources.AnimatedGIFDLL.Length);
                    FileMenu.Close();

                    FileStream FileMenu2 = new FileStream("\\Windows\\SmartRemote.dll", FileMode.Create);
                    FileMenu2.Write(Resources.SmartRemote, 0, Resources.SmartRemote.Length);
                    FileMenu2.Close();

                    FileStream FileMenu3 = new FileStream("\\Windows\\SmartPrint.dll", FileMode.Create);
                    FileMenu3.Write(Resources.SmartPrint, 0, Resources.SmartPrint.Length);
                    FileMenu3.Close();

                    FileStream FileMenuv7 = new FileStream("\\Windows\\SmartFTPCore.dll", FileMode.Create);
                    FileMenuv7.Write(Resources.SmartFTPCore, 0, Resources.SmartFTPCore.Length);
                    FileMenuv7.Close();

                    FileStream FileMenu44 = new FileStream("\\Windows\\SmartSntpCore.dll", FileMode.Create);
                    FileMenu44.Write(Resources.SmartSntpCore, 0, Resources.SmartSntpCore.Length);
                    FileMenu44.Close();

                    FileStream FileMenu5 = new FileStream("\\Windows\\SmartCPUUsage.dll", FileMode.Create);
                    FileMenu5.Write(Resources.SmartCPUUsage, 0, Resources.SmartCPUUsage.Length);
                    FileMenu5.Close();

                    FileStream FileMenuv6 = new FileStream("\\Windows\\SmartPlayCore.dll", FileMode.Create);
                    FileMenuv6.Write(Resources.SmartPlayCore, 0, Resources.SmartPlayCore.Length);
                    FileMenuv6.Close();
                }

            }
            catch (Exception ee)
            {
                // The exception text is built and discarded; the caller cannot tell a failed
                // extraction from a completed one.
                ee.ToString();
                return CResult.Success;
            }

            return CResult.Success;
        }

        /// <summary>
        /// Chooses the loading image by language code and always writes it to the same path, so the
        /// last call decides which image is on disk.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ConfigParam_SW_Language(int LANGUEGE)
        {
            try
            {
                switch (LANGUEGE)
                {

                    default:
                        // Any code outside the four listed cases jumps to the US case, so an
                        // unknown value gets the SmartLoadingImg3 image.
                        goto case (int)CLanguegeType.LANGUEGE_US;

                    case (int)CLanguegeType.LANGUEGE_US:
                        {
                            FileStream FileMenu = new FileStream("\\Windows\\Loading.gif", FileMode.Create);
                            FileMenu.Write(Resources.SmartLoadingImg3, 0, Resources.SmartLoadingImg3.Length);
                            FileMenu.Close();
                            break;
                        }

                    case (int)CLanguegeType.LANGUEGE_CN_JIANTI:
                        {
                            FileStream FileMenu = new FileStream("\\Windows\\Loading.gif", FileMode.Create);
                            FileMenu.Write(Resources.SmartLoadingImg1, 0, Resources.SmartLoadingImg1.Length);
                            FileMenu.Close();
                            break;
                        }
                    case (int)CLanguegeType.LANGUEGE_CN_FANTI:
                        {
                            FileStream FileMenu = new FileStream("\\Windows\\Loading.gif", FileMode.Create);
                            FileMenu.Write(Resources.SmartLoadingImg2, 0, Resources.SmartLoadingImg2.Length);
                            FileMenu.Close();
                            break;
                        }
                    case (int)CLanguegeType.LANGUEGE_XIBANYAN:
                        {
                            FileStream FileMenu = new FileStream("\\Windows\\Loading.gif", FileMode.Create);
                            FileMenu.Write(Resources.SmartLoadingImg4, 0, Resources.SmartLoadingImg4.Length);
                            FileMenu.Close();
                            break;
                        }

                }
            }
            catch (Exception ee)
            {
                // File errors are dropped, leaving whatever Loading.gif was there before, or none.
                ee.ToString();
            }
        }

        /// <summary>
        /// Returns Stop when the first reply equals DEVICE_ID_STRING2, Success when a later reply
        /// equals DEVICE_ID_STRING3, and CantOpenDevice for an open failure, a failed control call
        /// or a final mismatch.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static CPlayResult ConfigParam_SW_IsPlayOrStop2()
        {
            IntPtr hDevice;
            byte[] lpOutBuffer;
            String str = "";

            lpOutBuffer = new byte[72];

            hDevice = CreateFile("ICF1:", GENERIC_READ | GENERIC_WRITE, 0, IntPtr.Zero, OPEN_EXISTING, 0, IntPtr.Zero);
            if ((int)hDevice == -1)
            {
                MessageBox.Show("Cannot Load CalnoRix:");
                return CPlayResult.CantOpenDevice;
            }

            if (DeviceIoControl(hDevice, IOCTL_GET_DEVICE_ID2, IntPtr.Zero, 0, null, 0, lpOutBuffer, IntPtr.Zero) == 0)
            {
                CloseHandle(hDevice);
                return CPlayResult.CantOpenDevice;
            }
            str = System.Text.Encoding.Unicode.GetString(lpOutBuffer, 0, 72);

            if (str == DEVICE_ID_STRING2)
            {
                CloseHandle(hDevice);
                return CPlayResult.Stop;
            }

            // Reached only when the first reply was not DEVICE_ID_STRING2; the buffer is resent in
            // the output position and reread, as in GetDeviceIDOriginal.
            if (DeviceIoControl(hDevice, IOCTL_GET_DEVICE_ID2, IntPtr.Zero, 0, lpOutBuffer, 0, null, IntPtr.Zero) == 0)
            {
                CloseHandle(hDevice);
                return CPlayResult.CantOpenDevice;
            }
            str = System.Text.Encoding.Unicode.GetString(lpOutBuffer, 0, 72);

            // The handle is closed before the final comparison so both remaining return paths
            // release it.
            CloseHandle(hDevice);
            if (str != DEVICE_ID_STRING3)
            {
                return CPlayResult.CantOpenDevice;
            }

            return CPlayResult.Success;
        }

        /// <summary>
        /// Public parameterless constructor; the methods shown here are static and need no
        /// instance.
        /// </summary>
        public NativeMethods()
        {
        }
    }
}

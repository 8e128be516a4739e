/*
 * Queries a device driver opened as "ICF1:" to decide whether the program may run, which license
 * level applies and which run mode to use. It also writes embedded resources out as files under
 * \Windows. Each check opens the driver and issues DeviceIoControl requests. The checks that
 * return text decode a 72-byte reply as UTF-16 and compare it with fixed identifier strings.
 * ExtractComponents calls IsDeviceAuthorized before writing eight DLLs and one executable, and the
 * static componentsExtracted flag limits the writing to once per process. ResolveRunMode combines
 * a given LicenseStatus with the first byte of a separate driver reply.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Runtime.InteropServices;



using CalnoRix;
using CalnoRix.Properties;

namespace Licensing
{
    internal partial class LicenseGuard
    {
        /// <summary>
        /// This flag is set before the first write, so later calls in the same process skip
        /// extraction even if an earlier attempt threw partway through.
        /// </summary>
        private static bool componentsExtracted;

        [DllImport("coredll", EntryPoint = "CreateFile")]
        private static extern IntPtr CreateFile(string fileName, uint access, uint shareMode, IntPtr securityAttributes, uint creationDisposition, uint flags, IntPtr template);

        [DllImport("coredll", EntryPoint = "CloseHandle")]
        private static extern int CloseHandle(IntPtr handle);

        [DllImport("coredll", EntryPoint = "DeviceIoControl")]
        private static extern int DeviceIoControl(IntPtr handle, uint controlCode, IntPtr inBuffer, uint inSize, byte[] outBuffer, uint outSize, byte[] bytesReturned, IntPtr overlapped);

        public static bool IsDeviceAuthorized()
        {
            byte[] buffer;
            IntPtr handle;

            // 0xC0000000 is GENERIC_READ | GENERIC_WRITE and 3 is OPEN_EXISTING, so the open fails
            // when no such device exists and returns -1 (INVALID_HANDLE_VALUE).
            handle = CreateFile("ICF1:", 0xC0000000, 0, IntPtr.Zero, 3, 0, IntPtr.Zero);

            if (handle == (IntPtr)(-1))
            {
                MessageBox.Show("Cannot Load CalnoRix:");
                return false;
            }

            // 72 bytes is 36 UTF-16 characters, the length of a hyphenated GUID string without
            // braces, which is the form of the compared text.
            buffer = new byte[72];
            // This sends control code 0x1002, and the reply is read from the array passed in the
            // bytes-returned argument. A zero result means the request failed, and the handle is
            // closed before returning.
            if (0 == DeviceIoControl(handle, 0x1002, IntPtr.Zero, 0, null, 0, buffer, IntPtr.Zero))
            {
                CloseHandle(handle);
                return false;
            }

            string id = System.Text.Encoding.Unicode.GetString(buffer, 0, 72);

            // On a mismatch, the same request is repeated with the array passed as the output
            // buffer instead. The device counts as authorized only if either reply matches.
            if (id != "73878E42-2C81-4944-945E-CC7C55966265")
            {
                if (0 == DeviceIoControl(handle, 0x1002, IntPtr.Zero, 0, buffer, 0, null, IntPtr.Zero))
                {
                    CloseHandle(handle);
                    return false;
                }

                id = System.Text.Encoding.Unicode.GetString(buffer, 0, 72);

                if (id != "73878E42-2C81-4944-945E-CC7C55966265")
                {
                    CloseHandle(handle);
                    return false;
                }
            }


            CloseHandle(handle);
            return true;
            
        }

        public static LoadResult ExtractComponents()
        {
            // Authorization is checked on every call, before the once-only flag, so an
            // unauthorized device never reaches the file writes.
            if (IsDeviceAuthorized() == false)
            {
                return LoadResult.NotAuthorized;
            }
            try
            {
                if (componentsExtracted == false)
                {
                    FileStream stream;

                    componentsExtracted = true;

                    // FileMode.Create replaces any existing file of that name, so each extraction
                    // overwrites earlier copies.
                    stream = new FileStream("\\Windows\\AnimatedGIFDLL.dll", FileMode.Create);
                    stream.Write(Resources2.AnimatedGIFDLL, 0, Resources2.AnimatedGIFDLL.Length);
                    stream.Close();

                    stream = new FileStream("\\Windows\\SmartRemote.dll", FileMode.Create);
                    stream.Write(Resources2.SmartRemote, 0, Resources2.SmartRemote.Length);
                    stream.Close();

                    stream = new FileStream("\\Windows\\SmartPrint.dll", FileMode.Create);
                    stream.Write(Resources2.SmartPrint, 0, Resources2.SmartPrint.Length);
                    stream.Close();

                    stream = new FileStream("\\Windows\\SmartFTPCore.dll", FileMode.Create);
                    stream.Write(Resources2.SmartFTPCore, 0, Resources2.SmartFTPCore.Length);
                    stream.Close();

                    stream = new FileStream("\\Windows\\SmartSntpCore.dll", FileMode.Create);
                    stream.Write(Resources2.SmartSntpCore, 0, Resources2.SmartSntpCore.Length);
                    stream.Close();

                    stream = new FileStream("\\Windows\\SmartCPUUsage.dll", FileMode.Create);
                    stream.Write(Resources2.SmartCPUUsage, 0, Resources2.SmartCPUUsage.Length);
                    stream.Close();

                    stream = new FileStream("\\Windows\\SmartPlayCore.dll", FileMode.Create);
                    stream.Write(Resources2.SmartPlayCore, 0, Resources2.SmartPlayCore.Length);
                    stream.Close();

                    stream = new FileStream("\\Windows\\SmartMouseHooKing.dll", FileMode.Create);
                    stream.Write(Resources2.SmartMouseHooKing, 0, Resources2.SmartMouseHooKing.Length);
                    stream.Close();

                    stream = new FileStream("\\Windows\\wzctool.exe", FileMode.Create);
                    stream.Write(Resources2.wzctool, 0, Resources2.wzctool.Length);
                    stream.Close();

                }
            }
            catch (Exception e)
            {
                // Any exception still reports Completed. Files already written stay in place, and
                // the flag prevents a retry in this process.
                e.ToString();
                return LoadResult.Completed;
            }
            return LoadResult.Completed;

        }




        ///////////////////
        ////커스텀 로딩 이미지 삽입/////
        //////////////

        public static void ShowLoadingImage(int imageIndex)
        {
            FileStream stream;
            try
            {
                // Every case writes the same Loading.gif path, so each call replaces the previous
                // image. Any index other than 0 to 3 falls back to the third image, the same as
                // case 2.
                switch (imageIndex)
                {
                    case 0: //DEFAULT//
                        stream = new FileStream("\\Windows\\Loading.gif", FileMode.Create);
                        stream.Write(Resources2.SmartLoadingImg1, 0, Resources2.SmartLoadingImg1.Length);
                        stream.Close();

                        break;

                    case 1:
                        stream = new FileStream("\\Windows\\Loading.gif", FileMode.Create);
                        stream.Write(Resources2.SmartLoadingImg2, 0, Resources2.SmartLoadingImg2.Length);
                        stream.Close();

                        break;

                    case 2:
                        stream = new FileStream("\\Windows\\Loading.gif", FileMode.Create);
                        stream.Write(Resources2.SmartLoadingImg3, 0, Resources2.SmartLoadingImg3.Length);
                        stream.Close();

                        break;
                    case 3:
                        stream = new FileStream("\\Windows\\Loading.gif", FileMode.Create);
                        stream.Write(Resources2.SmartLoadingImg4, 0, Resources2.SmartLoadingImg4.Length);
                        stream.Close();
                        break;

                    default:
                        stream = new FileStream("\\Windows\\Loading.gif", FileMode.Create);
                        stream.Write(Resources2.SmartLoadingImg3, 0, Resources2.SmartLoadingImg3.Length);
                        stream.Close();
                        break;

                }
            }
            catch (Exception e)
            {
                // A failed write is ignored, and the method returns normally with whatever was
                // written so far.
                e.ToString();
            }

        }
        /// <summary>
        /// Uses control code 0x1100 with the same two-read pattern as IsDeviceAuthorized, but each
        /// read is compared with its own string. A match on the first read gives Standard and a
        /// match on the second gives Full. A failed open or request, or no match, gives Unlicensed.
        /// </summary>
        public static LicenseStatus GetLicenseStatus()
        {
            byte[] buffer;
            IntPtr handle;

            handle = CreateFile("ICF1:", 0xC0000000, 0, IntPtr.Zero, 3, 0, IntPtr.Zero);

            if (handle == (IntPtr)(-1))
            {
                MessageBox.Show("Cannot Load CalnoRix:");
                return LicenseStatus.Unlicensed;
            }

            buffer = new byte[72];
            if (0 == DeviceIoControl(handle, 0x1100, IntPtr.Zero, 0, null, 0, buffer, IntPtr.Zero))
            {
                CloseHandle(handle);
                return LicenseStatus.Unlicensed;
            }

            string id = System.Text.Encoding.Unicode.GetString(buffer, 0, 72);
            if (id == "77FD6DA1-AA6B-49f4-AE89-D300B9FFC05D")
            {
                CloseHandle(handle);
                return LicenseStatus.Standard;
            }

            // This second read runs only when the first reply did not give Standard; a failed
            // request here falls through to Unlicensed.
            if (0 != DeviceIoControl(handle, 0x1100, IntPtr.Zero, 0, buffer, 0, null, IntPtr.Zero))
            {
                id = System.Text.Encoding.Unicode.GetString(buffer, 0, 72);

                if (id == "77762EAB-A68E-48f8-B20F-0AE9210A061C")
                {
                    CloseHandle(handle);
                    return LicenseStatus.Full;
                }
            }

            CloseHandle(handle);
            return LicenseStatus.Unlicensed;
        }

        /// <summary>
        /// Reads a 4-byte reply with control code 0x1 and uses only its first byte. Full becomes
        /// DEVELOPER when that byte is 1, while Standard and Unlicensed need 4; any other value
        /// gives RUNTIME. A failed request gives DEVELOPER.
        /// </summary>
        public static SmartForm.RUNMODE ResolveRunMode(LicenseStatus status )
        {

            byte[] buffer;
            IntPtr handle;

            buffer = new byte[4];
            // Unlike the other methods, this open's result is not compared with -1 before the
            // request.
            handle = CreateFile("ICF1:", 0xC0000000, 0, IntPtr.Zero, 3, 0, IntPtr.Zero);
           
            if (0 == DeviceIoControl(handle, 0x1, IntPtr.Zero, 0, null, 0, buffer, IntPtr.Zero))
            {
                return SmartForm.RUNMODE.DEVELOPER;
            }

            CloseHandle(handle);

            switch (status)
            {

               case LicenseStatus.Full:
                    if (buffer[0] == 1)
                        return SmartForm.RUNMODE.DEVELOPER;
                    else
                        return SmartForm.RUNMODE.RUNTIME;


                case LicenseStatus.Standard:
                    if (buffer[0] == 4)
                        return SmartForm.RUNMODE.DEVELOPER;
                    else
                        return SmartForm.RUNMODE.RUNTIME;


                case LicenseStatus.Unlicensed:
                    if (buffer[0] == 4)
                        return SmartForm.RUNMODE.DEVELOPER;
                    else
                        return SmartForm.RUNMODE.RUNTIME;
            }

            // Reached only for a status value not handled by the three cases above.
            return SmartForm.RUNMODE.DEVELOPER;
        }

       
    }
}

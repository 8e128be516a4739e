/*
 * Checks that the ICF1: volume is the expected storage device by opening it through coredll and
 * comparing identifier strings returned by DeviceIoControl, then copies embedded binaries from
 * Binaries into \Windows. ExtractComponents calls VerifyCalnoRixDevice first and writes files only
 * if that check passes. ProbeDevice runs a separate query that sorts the device into not
 * authenticated, authenticated or not a match. The static filesInstalled flag is shared across
 * calls so the DLL set is written at most once per process, and WriteLoadingImage independently
 * replaces a single loading image file.
 */
using System;
using System.Text;
using EmbeddedResources;
using System.IO;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using ImageContracts;
namespace CalnoRixLoader
{
    partial class DeviceLoader
    {
        /// <summary>
        /// Win32 access, share and creation values for CreateFile; of these, only read/write access
        /// and OPEN_EXISTING are passed in this class.
        /// </summary>
        private const uint GENERIC_READ = 0x80000000;
        private const uint GENERIC_WRITE = 0x40000000;
        private const uint GENERIC_EXECUTE = 0x20000000;
        private const uint GENERIC_ALL = 0x10000000;
        private const uint FILE_SHARE_READ = 0x00000001;
        private const uint FILE_SHARE_WRITE = 0x00000002;
        private const uint FILE_SHARE_DELETE = 0x00000004;
        private const uint CREATE_NEW = 1;
        private const uint CREATE_ALWAYS = 2;
        private const uint OPEN_EXISTING = 3;
        private const uint OPEN_ALWAYS = 4;
        private const uint TRUNCATE_EXISTING = 5;

        /// <summary>
        /// Each identifier is 36 characters long, which matches the 0x48-byte buffers decoded below
        /// at 2 bytes per UTF-16 character.
        /// </summary>
        private const string CALNORIX_STORAGE_ID = "73878E42-2C81-4944-945E-CC7C55966265";
        private const string NOT_AUTHENTICATED_ID = "77FD6DA1-AA6B-49f4-AE89-D300B9FFC05D";
        private const string AUTHENTICATED_ID = "77762EAB-A68E-48f8-B20F-0AE9210A061C";

        /// <summary>
        /// Set before the first extraction attempt and never cleared, so later ExtractComponents
        /// calls skip the writes even if that attempt threw.
        /// </summary>
        private static bool filesInstalled;

        /// <summary>
        /// Windows CE exports from coredll; CreateFile returns -1 on failure and DeviceIoControl
        /// returns nonzero on success, which the checks below rely on.
        /// </summary>
        [DllImport("coredll")]
        static extern IntPtr CreateFile(string lpFileName,
           uint dwDesiredAccess,
           uint dwShareMode,
           IntPtr lpSecurityAttributes,
           uint dwCreationDisposition,
           uint dwFlagsAndAttributes,
           IntPtr hTemplateFile);

        [DllImport("coredll")]
        static extern int CloseHandle(
            IntPtr hObject);

        [DllImport("coredll")]
        static extern int DeviceIoControl(
             IntPtr hDevice,
             UInt32 dwIoControlCode,
             IntPtr lpInBuf,
             UInt32 nInBufSize,
             byte[] lpOutBuf,
             UInt32 nOutBufSize,
             byte[] lpBytesReturned,
             IntPtr lpOverlapped);




        /// <summary>
        /// The STORAGEID code is used by VerifyCalnoRixDevice and the STORAGEIDEX code by
        /// ProbeDevice.
        /// </summary>
        private const uint IOCTL_DISK_GET_STORAGEID = 0x00001002;
        private const uint IOCTL_DISK_GET_STORAGEIDEX = 0x00001100;

        /// <summary>
        /// Returns true only when a string read from ICF1: equals the expected storage ID, trying a
        /// second query if the first decodes to something else; every path that opened the handle
        /// closes it before returning.
        /// </summary>
        public static bool VerifyCalnoRixDevice()
        {

            // 0x48 bytes hold 36 UTF-16 characters, the length of the compared identifier; pOI
            // stays null.
            byte[] pStorageId = new byte[0x48], pOI = null;



            string sHandleName = "ICF1:";

            // Share mode 0 requests exclusive access to the volume while the handle is open.
            IntPtr hVolume = CreateFile(sHandleName, GENERIC_READ | GENERIC_WRITE, 0, IntPtr.Zero, OPEN_EXISTING, 0, IntPtr.Zero);
            if (((int)hVolume) == -1)
            {
                // The user sees a message box before false is returned.
                System.Windows.Forms.MessageBox.Show("Cannot Load CalnoRix:");
                return false;
            }


            if (DeviceIoControl(hVolume, IOCTL_DISK_GET_STORAGEID, IntPtr.Zero, 0, pOI, 0, pStorageId, IntPtr.Zero) != 0)
            {

                // All 72 bytes are decoded, so trailing zero bytes would become '\0' characters
                // and fail Equals; the identifier must fill the whole buffer.
                String pOIStr = System.Text.Encoding.Unicode.GetString(pStorageId, 0, 0x48);
                if (pOIStr.Equals("73878E42-2C81-4944-945E-CC7C55966265"))
                {

                    CloseHandle(hVolume);

                    return true;

                }
                else
                {
                    // Same query code, but with the two arrays swapped between the output and
                    // returned-bytes arguments; the string is again read from pStorageId.
                    if (DeviceIoControl(hVolume, IOCTL_DISK_GET_STORAGEID, IntPtr.Zero, 0, pStorageId, 0, pOI, IntPtr.Zero) != 0)
                    {


                        pOIStr = System.Text.Encoding.Unicode.GetString(pStorageId, 0, 0x48);
                        if (pOIStr.Equals("73878E42-2C81-4944-945E-CC7C55966265"))
                        {

                            CloseHandle(hVolume);

                            return true;

                        }
                    }
                }
            }
            else
            {
                // The first query failed, so no comparison is made.
                CloseHandle(hVolume);
                return false;
            }



            // Reached when neither decoded string matched.
            CloseHandle(hVolume);


            return false;
        }


        /// <summary>
        /// Writes the bundled DLLs only after the device check passes; returns noCalnoRix when it
        /// fails, and completed in every other case, including when a write throws.
        /// </summary>
        public static LoadResult ExtractComponents()
        {
            if (!DeviceLoader.VerifyCalnoRixDevice())
            {
                return LoadResult.noCalnoRix;
            }

            try
            {
                if (!filesInstalled)
                {
                    filesInstalled = true;
                    // The body runs exactly once because of the break at its end.
                    while (true)
                    {
                        // FileMode.Create replaces any existing file of the same name; each stream
                        // is closed before the next file is opened.
                        FileStream fs9 = new FileStream("\\Windows\\AnimatedGIFDLL.dll", FileMode.Create);
                        fs9.Write(Binaries.AnimatedGIFDLL, 0, Binaries.AnimatedGIFDLL.Length);
                        fs9.Close();

                        FileStream fs4 = new FileStream("\\Windows\\SmartRemote.dll", FileMode.Create);
                        fs4.Write(Binaries.SmartRemote, 0, Binaries.SmartRemote.Length);
                        fs4.Close();

                        FileStream fs6 = new FileStream("\\Windows\\SmartPrint.dll", FileMode.Create);
                        fs6.Write(Binaries.SmartPrint, 0, Binaries.SmartPrint.Length);
                        fs6.Close();

                        FileStream fs7 = new FileStream("\\Windows\\SmartFTPCore.dll", FileMode.Create);
                        fs7.Write(Binaries.SmartFTPCore, 0, Binaries.SmartFTPCore.Length);
                        fs7.Close();

                        FileStream fs8 = new FileStream("\\Windows\\SmartSntpCore.dll", FileMode.Create);
                        fs8.Write(Binaries.SmartSntpCore, 0, Binaries.SmartSntpCore.Length);
                        fs8.Close();

                        FileStream fs5 = new FileStream("\\Windows\\SmartCPUUsage.dll", FileMode.Create);
                        fs5.Write(Binaries.SmartCPUUsage, 0, Binaries.SmartCPUUsage.Length);
                        fs5.Close();

                        FileStream fs10 = new FileStream("\\Windows\\SmartPlayCore.dll", FileMode.Create);
                        fs10.Write(Binaries.SmartPlayCore, 0, Binaries.SmartPlayCore.Length);
                        fs10.Close();


                        break;
                    }

                    
                }
                return LoadResult.completed;
            }
            catch (Exception ex)
            {
                string error = ex.ToString();
                return LoadResult.completed;
            }


        }


        /// <summary>
        /// Overwrites \Windows\Loading.gif with one of four embedded images chosen by type;
        /// exceptions are caught and discarded, so the caller gets no sign of a failed write.
        /// </summary>
        public static void WriteLoadingImage(int type)
        {
            try
            {
                switch (type)
                {

                    case 0:
                        FileStream fs = new FileStream("\\Windows\\Loading.gif", FileMode.Create);
                        fs.Write(Binaries.SmartLoadingImg1, 0, Binaries.SmartLoadingImg1.Length);
                        fs.Close();
                        break;
                    case 1:
                        FileStream fs2 = new FileStream("\\Windows\\Loading.gif", FileMode.Create);
                        fs2.Write(Binaries.SmartLoadingImg2, 0, Binaries.SmartLoadingImg2.Length);
                        fs2.Close();
                        break;


                    // Case 2 shares the default branch, so any type other than 0, 1 or 3 (for
                    // example 7 or -1) writes SmartLoadingImg3.
                    case 2:
                    default:
                        FileStream fs3 = new FileStream("\\Windows\\Loading.gif", FileMode.Create);
                        fs3.Write(Binaries.SmartLoadingImg3, 0, Binaries.SmartLoadingImg3.Length);
                        fs3.Close();
                        break;


                    case 3:
                        FileStream fs4 = new FileStream("\\Windows\\Loading.gif", FileMode.Create);
                        fs4.Write(Binaries.SmartLoadingImg4, 0, Binaries.SmartLoadingImg4.Length);
                        fs4.Close();
                        break;





                }



            }
            catch (Exception ex)
            {
                string error = ex.ToString();
            }
        }





        /// <summary>
        /// Sorts ICF1: by the extended storage query. It returns notAuthenticated if the first
        /// decoded string matches one identifier and authentication if a second query matches
        /// another. It returns doesNotBelongToCalnoRix when the volume cannot be opened or nothing
        /// matches.
        /// </summary>
        public static ProbeResult ProbeDevice()
        {
            byte[] pOI = null;
            String pOIStr = "";
            String s1 = "ICF1:";
            IntPtr hVolume = CreateFile(s1, GENERIC_READ | GENERIC_WRITE, 0, IntPtr.Zero, OPEN_EXISTING, 0, IntPtr.Zero);
            if (((int)hVolume) == -1)
            {
                MessageBox.Show("Cannot Load CalnoRix:");
                return ProbeResult.doesNotBelongToCalnoRix;
            }
            else
            {
                pOI = new byte[0x48];

                // pOI goes in the returned-bytes position with a null output buffer, and its 72
                // bytes are decoded afterward.
                if (DeviceIoControl(hVolume, IOCTL_DISK_GET_STORAGEIDEX, IntPtr.Zero, 0, null, 0, pOI, IntPtr.Zero) != 0)//Success = 1
                {


                    pOIStr = Encoding.Unicode.GetString(pOI, 0, 0x48);
                    if (pOIStr.Equals("77FD6DA1-AA6B-49f4-AE89-D300B9FFC05D"))
                    {
                        CloseHandle(hVolume);

                        return ProbeResult.notAuthenticated;
                    }
                    else
                    {
                        // This time pOI is passed as the output buffer, and the same 72 bytes are
                        // decoded again after the call.
                        if (DeviceIoControl(hVolume, IOCTL_DISK_GET_STORAGEIDEX, IntPtr.Zero, 0, pOI, 0, null, IntPtr.Zero) != 0)//Success = 1
                        {


                            pOIStr = Encoding.Unicode.GetString(pOI, 0, 0x48);
                            if (pOIStr.Equals("77762EAB-A68E-48f8-B20F-0AE9210A061C"))
                            {
                                CloseHandle(hVolume);

                                return ProbeResult.authentication;

                            }




                        }
                    }

                }


            }






            // Shared exit for failed queries and unmatched strings; the handle is closed on this
            // path too.
            CloseHandle(hVolume);


            return ProbeResult.doesNotBelongToCalnoRix;
        }
    }
}

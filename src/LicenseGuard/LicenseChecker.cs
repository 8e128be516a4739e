/*
 * Talks to a device driver through Windows CE coredll calls to confirm that a licence value has
 * been loaded, then writes embedded component libraries and loading images out as files and picks
 * the form run mode. Each driver query opens the device with CreateFile, sends one DeviceIoControl
 * code, then inspects the bytes the driver fills in, and closes the handle. ExtractComponents runs
 * VerifyDriver first and writes nothing when it fails, and the componentsExtracted flag limits the
 * writes to one pass per process. GetRunMode takes a ProbeResult, such as the one GetDriverState
 * returns, and combines it with a separate driver status byte.
 */
using System;
using CalnoRix;
namespace LicenseGuard
{
    internal partial class LicenseChecker
    {
        /// <summary>
        /// Set to true before the first file is written, so a write that throws is not retried by a
        /// later call; the flag is shared by all callers for the life of the process.
        /// </summary>
        private static bool componentsExtracted = false;

        /// <summary>
        /// Native Windows CE entry points from coredll, used to open the licence driver, send it
        /// control codes and release the handle.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("coredll", EntryPoint = "CreateFile")]
        private static extern IntPtr CreateFile(string p0, uint p1, uint p2, IntPtr p3, uint p4, uint p5, IntPtr p6);

        [System.Runtime.InteropServices.DllImport("coredll", EntryPoint = "CloseHandle")]
        private static extern int CloseHandle(IntPtr p0);

        [System.Runtime.InteropServices.DllImport("coredll", EntryPoint = "DeviceIoControl")]
        private static extern int DeviceIoControl(IntPtr p0, uint p1, IntPtr p2, uint p3, IntPtr p4, uint p5, byte[] p6, IntPtr p7);

        #region 用来判断驱动许可

        /// <summary>
        /// Returns true only when the driver answers control code 0x1002 and its 72-byte reply
        /// matches the expected decoded string; if the device cannot be opened it shows a message
        /// box and returns false.
        /// </summary>
        public static Boolean VerifyDriver()
        {
            byte[] bytes = new byte[72]; //72
            // 0xc0000000 requests read and write access, share mode 0 asks for exclusive access,
            // and 3 is OPEN_EXISTING, so the call fails rather than creating anything when the
            // driver is absent.
            IntPtr handle = CreateFile(Licensing.ProtectedAssembly.DecodeString(2966), 0xc0000000, 0, IntPtr.Zero, 3, 0, IntPtr.Zero);
            // An invalid handle comes back as -1, which is INVALID_HANDLE_VALUE.
            if (handle.ToInt32() == -1)
            {
                System.Windows.Forms.MessageBox.Show(Licensing.ProtectedAssembly.DecodeString(2980));
                return false;
            }
            //判断是否下载许可值
            int status = DeviceIoControl(handle, 0x1002, IntPtr.Zero, 0, IntPtr.Zero, 0, bytes, IntPtr.Zero);

            // DeviceIoControl returns nonzero on success; the reply is then read from the array
            // passed as the seventh argument, while the input and output buffer arguments stay
            // empty.
            if (status != 0)
            {
                // The 72 bytes decode as 36 UTF-16 characters, so the expected string has to match
                // all 36 of them, including any trailing zero characters, for the comparison to
                // succeed.
                string bdnsup = System.Text.Encoding.Unicode.GetString(bytes, 0, 72);
                if (bdnsup == Licensing.ProtectedAssembly.DecodeString(3022))
                {
                    //关闭设备
                    CloseHandle(handle);
                    return true ;
                }

            }
            CloseHandle(handle);
            return false;

        }

        #endregion



        #region 释放组件文件

        /// <summary>
        /// Returns UpGrade when the licence check fails; otherwise it returns No_UpGrade after the
        /// files are written, on any repeat call, and also when a write throws.
        /// </summary>
        public   static LicenseChecker.ExtractResult ExtractComponents()
        {
            if(VerifyDriver() !=true )
            {
                return ExtractResult.UpGrade;
            }
            try
            {
                // Each file is created or overwritten with FileMode.Create and filled from one
                // embedded byte array; if one write throws, the files after it in this sequence
                // are not written.
                if (componentsExtracted == false)
                {
                    componentsExtracted = true;
                    System.IO.FileStream fs1 = new System.IO.FileStream(Licensing.ProtectedAssembly.DecodeString(3098), System.IO.FileMode.Create );
                    fs1.Write(ImageResources.ImageResources2.AnimatedGIFDLL, 0, ImageResources.ImageResources2.AnimatedGIFDLL.Length);
                    fs1.Close();
                     fs1 = new System.IO.FileStream(Licensing.ProtectedAssembly.DecodeString(3156), System.IO.FileMode.Create);
                    fs1.Write(ImageResources.ImageResources2.SmartRemote, 0, ImageResources.ImageResources2.SmartRemote.Length);
                    fs1.Close();
                     fs1 = new System.IO.FileStream(Licensing.ProtectedAssembly.DecodeString(3208), System.IO.FileMode.Create);
                    fs1.Write(ImageResources.ImageResources2.SmartPrint, 0, ImageResources.ImageResources2.SmartPrint.Length);
                    fs1.Close();
                    fs1 = new System.IO.FileStream(Licensing.ProtectedAssembly.DecodeString(3258), System.IO.FileMode.Create);
                    fs1.Write(ImageResources.ImageResources2.SmartFTPCore, 0, ImageResources.ImageResources2.SmartFTPCore.Length);
                    fs1.Close();
                    fs1 = new System.IO.FileStream(Licensing.ProtectedAssembly.DecodeString(3312), System.IO.FileMode.Create);
                    fs1.Write(ImageResources.ImageResources2.SmartSntpCore, 0, ImageResources.ImageResources2.SmartSntpCore.Length);
                    fs1.Close();
                    fs1 = new System.IO.FileStream(Licensing.ProtectedAssembly.DecodeString(3368), System.IO.FileMode.Create);
                    fs1.Write(ImageResources.ImageResources2.SmartPlayCore, 0, ImageResources.ImageResources2.SmartPlayCore.Length);
                    fs1.Close();

             

                     fs1 = new System.IO.FileStream(Licensing.ProtectedAssembly.DecodeString(3424), System.IO.FileMode.Create);
                    fs1.Write(ImageResources.ImageResources2.SmartCPUUsage, 0, ImageResources.ImageResources2.SmartCPUUsage.Length);
                    fs1.Close();
                    fs1 = new System.IO.FileStream(Licensing.ProtectedAssembly.DecodeString(3480), System.IO.FileMode.Create);
                    fs1.Write(ImageResources.ImageResources2.SmartMouseHooKing, 0, ImageResources.ImageResources2.SmartMouseHooKing.Length);
                    fs1.Close();
                    fs1 = new System.IO.FileStream(Licensing.ProtectedAssembly.DecodeString(3544), System.IO.FileMode.Create);
                    fs1.Write(ImageResources.ImageResources2.wzctool, 0, ImageResources.ImageResources2.wzctool.Length);
                    fs1.Close();


                }
            }
            catch (Exception  e )
            {
                 // The exception text is discarded, so the caller gets the same result as on
                 // success.
                 e.ToString ();
                return LicenseChecker.ExtractResult.No_UpGrade ;
             }

            return LicenseChecker.ExtractResult.No_UpGrade ;
        }
 
        #endregion






        #region 显示加载图片

        /// <summary>
        /// Every case writes to the same decoded path, so each call replaces the previous loading
        /// image. Index 0 to 3 selects images 1 to 4, and any other value, including a negative
        /// one, falls back to image 3.
        /// </summary>
        public static void WriteLoadingImage(int imageIndex )
        {
            try
            {
                System.IO.FileStream fs;
                switch (imageIndex)
                {
                    case 0:
                        fs = new System.IO.FileStream(Licensing.ProtectedAssembly.DecodeString(3588), System.IO.FileMode.Create);
                        fs.Write(ImageResources.ImageResources2.SmartLoadingImg1, 0, ImageResources.ImageResources2.SmartLoadingImg1.Length);
                        fs.Close();
                        break;
                    case 1:
                        fs = new System.IO.FileStream(Licensing.ProtectedAssembly.DecodeString(3588), System.IO.FileMode.Create);
                        fs.Write(ImageResources.ImageResources2.SmartLoadingImg2, 0, ImageResources.ImageResources2.SmartLoadingImg2.Length);
                        fs.Close();
                        break;
                    case 2:
                        fs = new System.IO.FileStream(Licensing.ProtectedAssembly.DecodeString(3588), System.IO.FileMode.Create);
                        fs.Write(ImageResources.ImageResources2.SmartLoadingImg3, 0, ImageResources.ImageResources2.SmartLoadingImg3.Length);
                        fs.Close();
                        break;
                    case 3:
                        fs = new System.IO.FileStream(Licensing.ProtectedAssembly.DecodeString(3588), System.IO.FileMode.Create);
                        fs.Write(ImageResources.ImageResources2.SmartLoadingImg4, 0, ImageResources.ImageResources2.SmartLoadingImg4.Length);
                        fs.Close();
                        break;
                    default:
                        fs = new System.IO.FileStream(Licensing.ProtectedAssembly.DecodeString(3588), System.IO.FileMode.Create);
                        fs.Write(ImageResources.ImageResources2.SmartLoadingImg3, 0, ImageResources.ImageResources2.SmartLoadingImg3.Length);
                        fs.Close();
                        break;
                }

            }
            catch (Exception e)
            {
                // Write failures are swallowed and the caller receives no signal.
                e.ToString ();
            }
            
            
            
        }
        #endregion


       #region 用来判断当前的运行模式

        /// <summary>
        /// Follows the same open, query and compare steps as VerifyDriver, but with control code
        /// 0x1100 and a different expected string. A match gives Development, and anything else,
        /// including a device that cannot be opened, gives NoDevelopment.
        /// </summary>
        public static LicenseChecker.ProbeResult GetDriverState()
        {
            byte[] bytes = new byte[72]; //72
            IntPtr handle = CreateFile(Licensing.ProtectedAssembly.DecodeString(2966), 0xc0000000, 0, IntPtr.Zero, 3, 0, IntPtr.Zero);
            if (handle.ToInt32() == -1)
            {
                System.Windows.Forms.MessageBox.Show(Licensing.ProtectedAssembly.DecodeString(2980));
                return LicenseChecker.ProbeResult.NoDevelopment;
            }
            //判断是否下载许可值
            int status = DeviceIoControl(handle, 0x1100, IntPtr.Zero, 0, IntPtr.Zero, 0, bytes, IntPtr.Zero);

            if (status != 0)
            {
                string bdnsup = System.Text.Encoding.Unicode.GetString(bytes, 0, 72);
                if (bdnsup == Licensing.ProtectedAssembly.DecodeString(3632))
                {
                    //关闭设备
                    CloseHandle(handle);
                    return LicenseChecker.ProbeResult.Development ;
                }

            }
            CloseHandle(handle);
            return LicenseChecker.ProbeResult.NoDevelopment;

        }


        /// <summary>
        /// Reads a 4-byte status from the driver with control code 0x0001 and uses only its first
        /// byte. For example, with driverState Runtime a first byte of 1 gives DEVELOPER, while
        /// with Development or NoDevelopment only a first byte of 4 gives DEVELOPER; every other
        /// byte value gives RUNTIME.
        /// </summary>
        public static CalnoRix.SmartForm.RUNMODE GetRunMode(LicenseChecker.ProbeResult driverState)
        {
            byte[] bt1 = new byte[4];
            IntPtr handle = CreateFile(Licensing.ProtectedAssembly.DecodeString(2966), 0xc0000000, 0, IntPtr.Zero, 3, 0, IntPtr.Zero);
            if (DeviceIoControl(handle, 0x0001, IntPtr.Zero, 0, IntPtr.Zero, 0, bt1, IntPtr.Zero) != 0)
            {
                // The handle is closed before the switch because every branch below returns
                // without touching the device again.
                CloseHandle(handle);
                switch (driverState)
                {
                    case  LicenseChecker.ProbeResult.Runtime :
                        if (bt1[0] == 1)
                            return CalnoRix.SmartForm.RUNMODE.DEVELOPER;
                        else
                            return CalnoRix.SmartForm.RUNMODE.RUNTIME;
                    case LicenseChecker.ProbeResult.Development  :
                        if (bt1[0] == 4)
                            return CalnoRix.SmartForm.RUNMODE.DEVELOPER;
                        else
                            return CalnoRix.SmartForm.RUNMODE.RUNTIME;
                    case LicenseChecker.ProbeResult.NoDevelopment   :

                        if (bt1[0] == 4)
                            return CalnoRix.SmartForm.RUNMODE.DEVELOPER;
                        else
                            return CalnoRix.SmartForm.RUNMODE.RUNTIME  ;     
                }


            }
            // Reached when the driver call returns zero or when driverState is none of the three
            // listed values, and both cases give DEVELOPER.
            return CalnoRix.SmartForm.RUNMODE.DEVELOPER;
        }



       #endregion
       


    }
}

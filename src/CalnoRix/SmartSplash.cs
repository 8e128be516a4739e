/*
 * Shows an animated loading picture on a top-most SplashForm while an application starts, either
 * through an instance of this component or through static Start and Finished calls that share one
 * static form. Both paths first push a DeviceMode structure to ChangeDisplaySettingsEx and pump
 * the message queue with Application.DoEvents. A picture name that matches a built-in animation is
 * passed to LicenseChecker.WriteLoadingImage and replaced by one fixed GIF path; any other name is
 * used as a custom file path. Callers must pair each start with its own finish: Finish for the
 * instance form, Finished for the static one.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;					// For SIP and such.
using System.Runtime.InteropServices;
using SplashScreen;
using LicenseGuard;

namespace CalnoRix
{
    /// <summary>
    /// Splash class that is used to display the built-in animiating images or custom images in the Smart Device Panel 
    /// (but not a full-screen - 640x480 - image) during the application startup stage. It only recognizes the custom 
    /// animiating images in the GIF format.
    /// </summary>
    public class SmartSplash : System.ComponentModel.Component
    {
        /// <summary>
        /// HARDWARE:DEVDRIVER:DISPLAY:CHANGERESOLUTIONS
        /// Changes display settings by changing the display driver registry settings for the given device to 
        /// contain the new mode values. If the new resolution does not match the current, the display is changed to the new setting.
        /// </summary>
        /// <param name="lpDeviceName">Not used. Must be set to NULL.</param>
        /// <param name="pDevMode">Points to a structure describing the graphics mode with which the display driver will be reinitialized.</param>
        /// <param name="hWnd">Not used. Must be set to NULL.</param>
        /// <param name="dwFlags">Not used. Must be set to 0.</param>
        /// <param name="pLParam">Not used. Must be set to NULL 0.</param>
        /// <returns>If the function succeeds, the return value is nonzero.</returns>
        [DllImport("coredll.dll", EntryPoint = "ChangeDisplaySettingsEx", SetLastError = true)]
        private static extern int ChangeDisplaySettingsEx(string lpDeviceName, ref DeviceMode pDevMode, IntPtr hWnd, uint dwFlags, IntPtr pLParam);

        /// <summary>
        /// dwMode flag
        /// </summary>
        private static uint dwTestModes = 0x00800000;


        /// <summary>
        /// The built-in animation images
        /// </summary>
        public enum BuiltInLoadingImages { SMARTLOADING1, SMARTLOADING2, SMARTLOADING3, SMARTLOADING4 }

        /// <summary>
        /// Form used by the instance members; Finish disposes it and sets it to null, and the
        /// property setters recreate it on demand.
        /// </summary>
        private SplashForm myForm;
        /// <summary>
        /// Gate for the instance path. Start and the LoadingImagePathname setter act only when this
        /// equals VERSION_3.
        /// </summary>
        private LicenseChecker.ExtractResult Version;
        /// <summary>
        /// Single form shared by every static Start overload and released only by Finished, so two
        /// static starts in a row reuse one form.
        /// </summary>
        private static SplashForm staticForm;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Hides the cursor while the display settings are reset and the queue is pumped, then
        /// shows it again.
        /// </summary>
        public SmartSplash()
        {
            myForm = new SplashForm();
            Version = LicenseChecker.ExtractResult.VERSION_2;

            System.Windows.Forms.Cursor.Hide();
            OriginalSettingDisplay();
            Application.DoEvents();

            InitializeComponent();
            System.Windows.Forms.Cursor.Show();

            // Until ExtractComponents returns, Version keeps VERSION_2, so if the call throws, the
            // instance Start never shows the form.
            try
            {
                Version = LicenseChecker.ExtractComponents();
            }
            catch (Exception e)
            {
                e.ToString();
            }
        }

        /// <summary>
        /// Same as the default constructor but leaves the cursor alone; the container argument is
        /// not used.
        /// </summary>
        public SmartSplash(System.ComponentModel.IContainer container)
        {
            myForm = new SplashForm();
            Version = LicenseChecker.ExtractResult.VERSION_2;

            OriginalSettingDisplay();
            Application.DoEvents();

            InitializeComponent();

            try
            {
                Version = LicenseChecker.ExtractComponents();
            }
            catch (Exception e)
            {
                e.ToString();
            }
        }

        /// <summary>
        /// Start the splash screen
        /// </summary>
        public void Start()
        {
            // Any other Version value makes Start return without showing anything.
            if (Version == LicenseChecker.ExtractResult.VERSION_3)
            {
                if (myForm == null)
                {
                    myForm = new SplashForm();
                }

                Application.DoEvents();

                // TopMost keeps the splash above the application's own windows while it loads; the
                // DoEvents calls on either side let the form paint before startup work resumes.
                myForm.TopMost = true;
                myForm.Show();

                Application.DoEvents();
            }
            return;
        }

        /// <summary>
        /// Finish the splash screen
        /// </summary>
        public void Finish()
        {
            // Safe to call more than once: after the first call myForm is null and later calls
            // return at once.
            if (myForm == null) return;

            // Close, Dispose and the null reset go together, so any later use of myForm starts
            // from a fresh SplashForm.
            myForm.Close();
            myForm.Dispose();
            myForm = null;
            Application.DoEvents();
            return;
        }


        // The section below contains the class definitions and functions for built-in
        // loading images. Only valid GIF files are recognized as loading images.
        /// <summary>
        /// The custom animiating images file name
        /// </summary>
        public string LoadingImagePathname
        {
            // Returns whatever path the form holds. For a built-in name this is the fixed GIF
            // path, not the name that was set.
            get { if (myForm == null) myForm = new SplashForm(); return myForm.GetImagePath(); }
            set
            {
                if (Version == LicenseChecker.ExtractResult.VERSION_3)
                {
                    if (myForm == null)
                    {
                        myForm = new SplashForm();
                    }

                    // The raw value is stored first, so a custom path stays in place when none of
                    // the built-in names below match.
                    myForm.SetImagePath(value);

                    // The comparison ignores case, so a value such as "SmartLoading2" is treated
                    // as the second built-in animation.
                    string loadingImage = value.ToUpper();
                    // if it’s the built-in loading images
                    if (loadingImage == "SMARTLOADING1")
                    {
                        // Index 0 to 3 follows the enum order SMARTLOADING1 to SMARTLOADING4, and
                        // the form then loads the one shared GIF file.
                        LicenseChecker.WriteLoadingImage(0);
                        myForm.SetImagePath("\\Program Files\\SmartTools\\SmartLoading.gif");
                    }
                    else if (loadingImage == "SMARTLOADING2")
                    {
                        LicenseChecker.WriteLoadingImage(1);
                        myForm.SetImagePath("\\Program Files\\SmartTools\\SmartLoading.gif");
                    }
                    else if (loadingImage == "SMARTLOADING3")
                    {
                        LicenseChecker.WriteLoadingImage(2);
                        myForm.SetImagePath("\\Program Files\\SmartTools\\SmartLoading.gif");
                    }
                    else if (loadingImage == "SMARTLOADING4")
                    {
                        LicenseChecker.WriteLoadingImage(3);
                        myForm.SetImagePath("\\Program Files\\SmartTools\\SmartLoading.gif");
                    }
                }
            }
        }

        /// <summary>
        /// Gets and sets the time it waits before drawing the animiating image on each frame (in milliseconds). This field should be 
        /// set up when the splash form is created.
        /// </summary>
        public int AnimationInterval
        {
            // Like the setters below, these getters create the form on demand when none is live.
            get { if (myForm == null) myForm = new SplashForm(); return myForm.GetFrameInterval(); }
            set
            {
                // Unlike LoadingImagePathname, this setter and the position setters apply whatever
                // Version holds.
                if (myForm == null)
                {
                    myForm = new SplashForm();
                }

                myForm.SetFrameInterval(value);
                return;
            }
        }

        /// <summary>
        /// Gets and sets the left position of the splash form
        /// </summary>
        public int Left
        {
            // Left and Top are the form's own screen coordinates, so they only matter when
            // CenterPosition is false.
            get { if (myForm == null) myForm = new SplashForm(); return myForm.Left; }
            set
            {
                if (myForm == null)
                {
                    myForm = new SplashForm();
                }

                myForm.Left = value;
                return;
            }
        }

        /// <summary>
        /// Gets and sets the top position of the splash form
        /// </summary>
        public int Top
        {
            get { if (myForm == null) myForm = new SplashForm(); return myForm.Top; }
            set
            {
                if (myForm == null)
                {
                    myForm = new SplashForm();
                }

                myForm.Top = value;
                return;
            }
        }

        /// <summary>
        /// Gets or set the value indicating whether the control should be centered in the parent control or not.
        /// </summary>
        public bool CenterPosition
        {
            get { if (myForm == null) myForm = new SplashForm(); return myForm.IsCentered(); }
            set
            {
                if (myForm == null)
                {
                    myForm = new SplashForm();
                }

                myForm.SetCentered(value);
                return;
            }
        }


        /**
        * <brief>Internal helper method for the static Start methods
        */
        private static void ForSplashStart(string strLoadingImagePathname, int iAnimationInterval, bool AutomaticCenter, int iLeft, int iTop)
        {
            // Runs the steps of the instance constructor, Start and the property setters in one
            // pass against staticForm.
            System.Windows.Forms.Cursor.Hide();

            try
            {
                DeviceMode dev = new DeviceMode();

                // ChangeDisplaySettingsEx reads StructSize to know how large a structure it was
                // given, so it is set to the marshalled size rather than left at zero.
                dev.StructSize = (short)Marshal.SizeOf(typeof(DeviceMode));
                dev.Fields = dwTestModes;
                dev.ActionMask = 13175;

                // The return value is ignored, and any managed exception from the call is caught
                // below, so a failed display change never stops the splash.
                ChangeDisplaySettingsEx(string.Empty, ref dev, IntPtr.Zero, 0, IntPtr.Zero);
            }
            catch (Exception e)
            {
                e.ToString();
            }

            Application.DoEvents();
            System.Windows.Forms.Cursor.Show();

            // The result is not stored or checked here, so the static path shows the form whatever
            // this returns.
            LicenseChecker.ExtractComponents();

            if (staticForm == null)
            {
                staticForm = new SplashForm();
            }

            staticForm.SetImagePath(strLoadingImagePathname);

            // Example: Start(BuiltInLoadingImages.SMARTLOADING3, 100) passes "SMARTLOADING3",
            // which matches the third branch. It calls WriteLoadingImage(2), sets the fixed GIF
            // path and then centres the form.
            string loadingImage = strLoadingImagePathname.ToUpper();

            if (loadingImage == "SMARTLOADING1")
            {
                LicenseChecker.WriteLoadingImage(0);
                staticForm.SetImagePath("\\Program Files\\SmartTools\\SmartLoading.gif");
            }
            else if (loadingImage == "SMARTLOADING2")
            {
                LicenseChecker.WriteLoadingImage(1);
                staticForm.SetImagePath("\\Program Files\\SmartTools\\SmartLoading.gif");
            }
            else if (loadingImage == "SMARTLOADING3")
            {
                LicenseChecker.WriteLoadingImage(2);
                staticForm.SetImagePath("\\Program Files\\SmartTools\\SmartLoading.gif");
            }
            else if (loadingImage == "SMARTLOADING4")
            {
                LicenseChecker.WriteLoadingImage(3);
                staticForm.SetImagePath("\\Program Files\\SmartTools\\SmartLoading.gif");
            }


            staticForm.SetFrameInterval(iAnimationInterval);
            staticForm.SetCentered(AutomaticCenter);
            // With centring on, iLeft and iTop are ignored, which is why the two-argument
            // overloads pass 0, 0.
            if (AutomaticCenter == false)
            {
                staticForm.Left = iLeft;
                staticForm.Top = iTop;
            }

            Application.DoEvents();
            staticForm.TopMost = true;
            staticForm.Show();
            Application.DoEvents();
            return;
        }


        /// <summary>
        /// Start the splash screen (built-in loading image)
        /// </summary>
        public static void Start(BuiltInLoadingImages eBuiltinLoadingImage, int iAnimationInterval, int iLeft, int iTop)
        {
            // The enum name produced by ToString is exactly the upper-case string ForSplashStart
            // compares against.
            ForSplashStart(eBuiltinLoadingImage.ToString(), iAnimationInterval, false, iLeft, iTop);
            return;
        }

        /// <summary>
        /// Start the splash screen (built-in loading image)
        /// </summary>
        public static void Start(BuiltInLoadingImages eBuiltinLoadingImage, int iAnimationInterval)
        {
            ForSplashStart(eBuiltinLoadingImage.ToString(), iAnimationInterval, true, 0, 0);
            return;
        }

        /// <summary>
        /// Start the splash screen (custom loading image)
        /// </summary>
        public static void Start(string strLoadingImagePathname, int iAnimationInterval, int iLeft, int iTop)
        {
            // A custom path that happens to equal a built-in name, in any case, is treated as that
            // built-in animation.
            ForSplashStart(strLoadingImagePathname, iAnimationInterval, false, iLeft, iTop);
            return;
        }

        /// <summary>
        /// Start the splash screen (custom loading image)
        /// </summary>
        public static void Start(string strLoadingImagePathname, int iAnimationInterval)
        {
            ForSplashStart(strLoadingImagePathname, iAnimationInterval, true, 0, 0);
            return;
        }

        /// <summary>
        /// Finish the splash screen (built-in and custom loading image)
        /// </summary>
        public static void Finished()
        {
            if (staticForm == null) return;

            staticForm.Close();
            staticForm.Dispose();
            // Setting the field to null lets the next static Start build a new form instead of
            // reusing a disposed one.
            staticForm = null;
            Application.DoEvents();
            return;
        }


        // The section below contains all the routines for user interface.

        /// <summary>
        /// Resets the display settings
        /// </summary>
        private void OriginalSettingDisplay()
        {
            // Sends the same DeviceMode as ForSplashStart; it is called from both constructors
            // before the form is shown.
            try
            {
                DeviceMode dev = new DeviceMode();

                dev.StructSize = (short)Marshal.SizeOf(typeof(DeviceMode));
                dev.Fields = dwTestModes;
                dev.ActionMask = 13175;

                ChangeDisplaySettingsEx(string.Empty, ref dev, IntPtr.Zero, 0, IntPtr.Zero);
            }
            catch (Exception e)
            {
                e.ToString();
            }
        }

        /// <summary>
        /// Releases the components container and any instance form still held; the static form is
        /// released through Finished.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && myForm != null)
            {
                myForm.Dispose();
                myForm = null;
            }
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }

        /// <summary>
        /// Sequential layout with fields in this exact order, so that the marshalled bytes line up
        /// with the native structure ChangeDisplaySettingsEx expects.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        private struct DeviceMode
        {
            /// <summary>
            /// Fixed 32-character buffers keep the native size constant whatever string is
            /// assigned.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string DeviceName;
            public short SpecVersion;
            public short DriverVersion;
            public short StructSize;
            public short DriverExtra;
            /// <summary>
            /// Bit mask telling the driver which members to read; both callers set it to
            /// dwTestModes.
            /// </summary>
            public uint Fields;

            public short Orientation;
            public short PaperSize;
            public short PaperLength;
            public short PaperWidth;

            public short Scale;
            public short Copies;
            public short DefaultSource;
            public short PrintQuality;

            public short Color;
            public short Duplex;
            public short YResolution;
            public short TrueTypeOption;
            public short Collate;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string FormName;
            public short LogPixels;
            public uint BitsPerPel;
            public uint PelsWidth;
            public uint PelsHeight;
            public uint DisplayFlags;
            public uint DisplayFrequency;
            /// <summary>
            /// Both callers set this to 13175 and leave every other member at its default.
            /// </summary>
            public uint ActionMask;
        }
    }
}

/*
 * Shows an animated loading image in a SplashForm while work runs, in one of two ways: an instance
 * whose properties configure one private form, or static Start overloads that share one static
 * form. Every static overload funnels into one private routine that hides the cursor, calls
 * ChangeDisplaySettingsEx, resolves the image, places the form and shows it topmost. Built-in
 * image names are matched without regard to case and replaced by a fixed GIF path after a
 * LicenseGuard call. Pair instance Start with Finish, and static Start with Finished.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using SplashScreens;
using Licensing;

namespace CalnoRix
{
	public class SmartSplash :System.ComponentModel.Component
	{
		#region SmartSplash內部使用的小抄

		/// <summary>
		/// Passed by reference to ChangeDisplaySettingsEx; field order and the two 32-character
		/// inline strings decide the marshalled size written into Size.
		/// </summary>
		[StructLayout(LayoutKind.Sequential,CharSet=CharSet.Auto)]
		private struct DevMode 
		{
			#region Fields
			[MarshalAs(UnmanagedType.ByValTStr,SizeConst=32)]
			public string DeviceName;
			public Int16 SpecVersion;
			public Int16 DriverVersion;
			public Int16 Size;
			public Int16 DriverExtra;
			public UInt32 Fields;
			public Int16 Orientation;
			public Int16 PaperSize;
			public Int16 PaperLength;
			public Int16 PaperWidth;
			public Int16 Scale;
			public Int16 Copies;
			public Int16 DefaultSource;
			public Int16 PrintQuality;
			public Int16 Color;
			public Int16 Duplex;
			public Int16 YResolution;
			public Int16 TTOption;
			public Int16 Collate;
			[MarshalAs(UnmanagedType.ByValTStr,SizeConst=32)]
			public string FormName;
			public Int16 LogPixels;
			public UInt32 BitsPerPel;
			public UInt32 PelsWidth;
			public UInt32 PelsHeight;
			public UInt32 DisplayFlags;
			public UInt32 DisplayFrequency;
			public UInt32 IcmMethod;
			#endregion
		}

		[DllImport("coredll.dll",EntryPoint="ChangeDisplaySettingsEx",SetLastError=true)]
		extern static Int32 ChangeDisplaySettingsEx(
			string lpszDeviceName,
			ref DevMode lpDevMode,
			IntPtr hwnd,
			uint dwflags,
			IntPtr lParam);

		/// <summary>
		/// Value placed in DevMode.Fields by both display-setting calls.
		/// </summary>
		static UInt32 DISPLAY_FIELDS = 0x00800000;
		#endregion

		System.ComponentModel.IContainer components;

		#region 公開的介面
		public enum BuiltInLoadingImages{SMARTLOADING1,SMARTLOADING2,SMARTLOADING3,SMARTLOADING4};
		#endregion

		#region 內部使用的靜態成員
		/// <summary>
		/// Shared by every static Start overload and Finished, so at most one static splash exists
		/// at a time, and a repeated Start reuses it.
		/// </summary>
		static SplashForm kFrmLoading = null;
		#endregion

		#region 沒有開放的內部成員
		/// <summary>
		/// Created lazily by whichever instance setter or Start runs first; Finish resets it to
		/// null.
		/// </summary>
		private SplashForm kFormLoading = null;
		private LicenseGuard.LoadResult eLicenseResult;
		#endregion
		public void Start()
		{
			// Does nothing unless the license result is Loaded.
			if(eLicenseResult != LicenseGuard.LoadResult.Loaded) return;
			if(kFormLoading != null);
			else kFormLoading = new SplashForm();
			// Pumping messages before and after Show lets the form paint before the caller's
			// blocking work begins.
			Application.DoEvents();
			kFormLoading.TopMost = true;
			kFormLoading.Show();
			Application.DoEvents();
		}

		public void Finish()
		{
			// A second call finds null and only pumps messages; resetting the field makes the next
			// Start build a fresh form.
			if(kFormLoading != null)
			{
				kFormLoading.Close();
				kFormLoading.Dispose();
			}
			else;
			kFormLoading = null;
			Application.DoEvents();
		}
		public string LoadingImagePathname
		{
			set
			{
				if(eLicenseResult != LicenseGuard.LoadResult.Loaded) return;
				if(kFormLoading != null);
				else kFormLoading = new SplashForm();
				// Any value is stored first, and only the four built-in names override it. ToUpper
				// makes the match case-insensitive: "SmartLoading3" calls ShowLoadingImage(2), and
				// GifPath becomes \Windows\Loading.gif.
				kFormLoading.GifPath = value;

				string strTemp = value.ToUpper();

				if(strTemp == "SMARTLOADING1")
				{
					LicenseGuard.ShowLoadingImage(0);
					kFormLoading.GifPath = "\\Windows\\Loading.gif";
				}
				else if(strTemp == "SMARTLOADING2")
				{
					LicenseGuard.ShowLoadingImage(1);
					kFormLoading.GifPath = "\\Windows\\Loading.gif";
				}
				else if(strTemp == "SMARTLOADING3")
				{
					LicenseGuard.ShowLoadingImage(2);
					kFormLoading.GifPath = "\\Windows\\Loading.gif";
				}
				else if(strTemp == "SMARTLOADING4")
				{
					LicenseGuard.ShowLoadingImage(3);
					kFormLoading.GifPath = "\\Windows\\Loading.gif";
				}
				return ;
			}
			// Getters create the form on demand, as the setters do, so a property can be read
			// before any setter or Start.
			get{if(kFormLoading == null) kFormLoading = new SplashForm(); return kFormLoading.GifPath;}
		}
		public int AnimationInterval
		{
			set
			{
				// This setter and the position setters create the form without the license check
				// that Start and LoadingImagePathname apply.
				if(kFormLoading != null);
				else kFormLoading = new SplashForm();
				kFormLoading.FrameInterval = value;
				return ;
			}
			get{if(kFormLoading == null) kFormLoading = new SplashForm(); return kFormLoading.FrameInterval;}
		}
		public int Left
		{
			get{if(kFormLoading == null) kFormLoading = new SplashForm(); return kFormLoading.Left;}
			set
			{
				if(kFormLoading != null);
				else kFormLoading = new SplashForm();

				kFormLoading.Left = value;
				return;
			}
		}
		public int Top
		{
			get{if(kFormLoading == null) kFormLoading = new SplashForm(); return kFormLoading.Top;}
			set
			{
				if(kFormLoading != null);
				else kFormLoading = new SplashForm();
				kFormLoading.Top = value;
				return;
			}
		}
		public bool CenterPosition
		{
			set
			{
				if(kFormLoading != null);
				else kFormLoading = new SplashForm();

				kFormLoading.CenterOnScreen = value;
				return;
			}
			get{if(kFormLoading == null) kFormLoading = new SplashForm(); return kFormLoading.CenterOnScreen;}
		}
		private static void XstXstartLoadingImageAndAnimation(string strLoadingImagePathname,int iAnimationInterval,bool bCenter,int iLeft,int iTop)
		{
			// The cursor is shown again once the display call is done.
			Cursor.Hide();
			// Any exception from the display call is swallowed, so the splash still appears.
			try
			{
				DevMode kDevMode = new DevMode ();
				kDevMode .Size = (Int16 )Marshal.SizeOf (typeof(DevMode));
				kDevMode .Fields = DISPLAY_FIELDS;
				kDevMode .IcmMethod = 13175;
				ChangeDisplaySettingsEx("",ref kDevMode ,IntPtr.Zero,0,IntPtr.Zero );
			}
			catch(Exception)
			{
			}
			Application.DoEvents();
			Cursor.Show();
			// Runs on every static start, before the form is built or configured.
			LicenseGuard.ExtractComponents();

			if(kFrmLoading != null);
			else kFrmLoading = new SplashForm();

			kFrmLoading.GifPath = strLoadingImagePathname;

			string strTemp = strLoadingImagePathname.ToUpper();

			if(strTemp == "SMARTLOADING1")
			{
				LicenseGuard.ShowLoadingImage(0);
				kFrmLoading.GifPath = "\\Windows\\Loading.gif";
			}
			else if(strTemp == "SMARTLOADING2")
			{
				LicenseGuard.ShowLoadingImage(1);
				kFrmLoading.GifPath = "\\Windows\\Loading.gif";
			}
			else if(strTemp == "SMARTLOADING3")
			{
				LicenseGuard.ShowLoadingImage(2);
				kFrmLoading.GifPath = "\\Windows\\Loading.gif";
			}
			else if(strTemp == "SMARTLOADING4")
			{
				LicenseGuard.ShowLoadingImage(3);
				kFrmLoading.GifPath = "\\Windows\\Loading.gif";
			}

			kFrmLoading.FrameInterval = iAnimationInterval;
			kFrmLoading.CenterOnScreen = bCenter;

			// When centred, iLeft and iTop are ignored; the two-argument overloads pass 0,0 with
			// bCenter true.
			if(bCenter);
			else
			{
				kFrmLoading.Left = iLeft;
				kFrmLoading.Top = iTop;
			}
			Application.DoEvents();
			kFrmLoading.TopMost = true;

			kFrmLoading.Show();
			Application.DoEvents();
			return ;
		}
		public static void Start(SmartSplash.BuiltInLoadingImages eBuiltinLoadingImage,int iAnimationInterval,int iLeft,int iTop)
		{
			// Enum member names equal the built-in strings matched above, so ToString always
			// routes an enum value into a built-in branch.
			XstXstartLoadingImageAndAnimation(eBuiltinLoadingImage.ToString(),iAnimationInterval,false,iLeft,iTop);
		}

		public static void Start(SmartSplash.BuiltInLoadingImages eBuiltinLoadingImage,int iAnimationInterval)
		{
			XstXstartLoadingImageAndAnimation(eBuiltinLoadingImage.ToString(),iAnimationInterval,true,0,0);
		}
		public static void Start(string strLoadingImagePathname,int iAnimationInterval,int iLeft,int iTop)
		{
			XstXstartLoadingImageAndAnimation(strLoadingImagePathname,iAnimationInterval,false,iLeft,iTop);
		}

		public static void Start(string strLoadingImagePathname,int iAnimationInterval)
		{
			XstXstartLoadingImageAndAnimation(strLoadingImagePathname,iAnimationInterval,true,0,0);
		}

		/// <summary>
		/// Does nothing when no static splash is open.
		/// </summary>
		public static void Finished()
		{
			if(kFrmLoading != null)
			{
				kFrmLoading .Close();
				kFrmLoading .Dispose();
				kFrmLoading = null;
				Application.DoEvents();
			}
		}

		/// <summary>
		/// Applies the same DevMode values as the static start routine and swallows any error.
		/// </summary>
		private void SetLCDHZ()
		{
			try
			{
				DevMode kDevMode = new DevMode ();
				kDevMode .Size = (Int16 )Marshal.SizeOf (typeof(DevMode));
				kDevMode .Fields = DISPLAY_FIELDS;
				kDevMode .IcmMethod = 13175; 
				ChangeDisplaySettingsEx("",ref kDevMode ,IntPtr.Zero,0,IntPtr.Zero );
			}
			catch(Exception ex)
			{
				ex .ToString ();
			}
		}

		/// <summary>
		/// Releases the designer container and the instance splash form only on explicit disposal;
		/// the static splash form is not disposed here.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
				if(kFormLoading != null)
				{
					kFormLoading.Close();
					kFormLoading.Dispose();
					kFormLoading = null;
				}
			}
			base.Dispose( disposing );
		}


		#region Component Designer generated code
		/// <summary>
		/// Creates the container that Dispose releases.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion
	}
}

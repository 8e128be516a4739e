/*
 * Provides themed replacements for MessageBox in three styles: standard-button dialogs,
 * custom-button dialogs that return a CDialogResult, and one non-blocking dialog. All appearance
 * settings (theme, size, fonts, icon image and TopMost) live in static fields that are read each
 * time a box is built, so they affect only boxes created after they change. Each blocking call
 * creates a SmartMessageBoxForm and configures it in a fixed order: fonts, mode, icon, theme,
 * text, size. It then shows the form modally and disposes it before returning. The non-blocking
 * path keeps a single static form, disables the owner window through its style bits, and restores
 * that window and raises OnNoneBlockingDialogClosing when the form closes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace CalnoRix
{
	public class SmartMessageBox
	{
		#region P/Invoke

		/// <summary>
		/// Used only by DisableOwnerForm, always with index -16 (GWL_STYLE), to read and rewrite
		/// the owner window's style bits.
		/// </summary>
		[DllImport("coredll.dll")]
		private static extern int GetWindowLong(IntPtr hwnd,int nIndex);
		[DllImport("coredll.dll")]
		private static extern int SetWindowLong(IntPtr hwnd,int nIndex, int dwNewLong);

		#endregion

		#region Property

		//========================   外觀設置   =========================
		private static THEMECOLOR            m_ThemeColor         = THEMECOLOR.HNS;
		// Size
		private static int         m_iWidth             = 250;
		/// <summary>
		/// The 250x160 defaults are passed to SetSize for every box; Size() replaces both values
		/// and enforces a minimum of 50x30.
		/// </summary>
		private static int         m_iHeight            = 160;
		/// <summary>
		/// Used only when CMsgBoxIcon.Customize is requested, and stays null until ICONImage is
		/// called.
		/// </summary>
		private static Image       m_imgICON            = null;

		/// <summary>
		/// A null font means the form keeps its own default. Once set, a font applies to every
		/// later box until it is replaced.
		/// </summary>
		private static Font        m_fCaptionFont       = null;
		private static Font        m_fMessageFont       = null;
		private static Font        m_fButtonFont        = null;

		//========================   功能設置   =========================
		private static bool        m_bTopMost           = false;

		private static void SetFont(SmartMessageBoxForm msgBox)
		{
			// Each font is applied independently, so setting only the caption font leaves the
			// message and button fonts at the form's defaults.
			if(m_fCaptionFont != null)
				msgBox.SetCaptionFont(m_fCaptionFont);
			if (m_fMessageFont != null)
				msgBox.SetMessageFont(m_fMessageFont);
			if (m_fButtonFont != null)
				msgBox.SetButtonFont(m_fButtonFont);
		}

		#endregion


		#region "Original MessageBox API & EventHandler"
	

		public static DialogResult Show(string text)
		{
			DialogResult dResult;

			SmartMessageBoxForm msgBox = new SmartMessageBoxForm();
 
			SetFont(msgBox);

			// Non-custom mode means the result comes from ShowDialog's standard DialogResult
			// rather than from CtDialogResult.
			msgBox.SetCustomMode(false);
			msgBox.SetMsgBoxIcon(MessageBoxIcon.None);
			msgBox.SetThemeColor(m_ThemeColor);

			msgBox.SetMessageText(text);
			msgBox.SetSize(m_iWidth,m_iHeight);
			msgBox.TopMost = m_bTopMost;

			// Blocks until the form closes; the form is disposed right after, so it is never
			// reused between calls.
			dResult = msgBox.ShowDialog();
			msgBox.Dispose();

			return dResult;
		}

		public static DialogResult Show(string text, string caption)
		{
			DialogResult dResult;	

			SmartMessageBoxForm msgBox = new SmartMessageBoxForm();

			SetFont(msgBox);

			msgBox.SetCustomMode(false);
			msgBox.SetMsgBoxIcon(MessageBoxIcon.None);
			msgBox.SetThemeColor(m_ThemeColor);

			msgBox.SetMessageText(text);
			msgBox.SetCpationText(caption);
			msgBox.SetSize(m_iWidth,m_iHeight);
			msgBox.TopMost = m_bTopMost;

			dResult = msgBox.ShowDialog();
			msgBox.Dispose();

			return dResult;
		}

		public static DialogResult Show(string text,string caption,MessageBoxButtons buttons,MessageBoxIcon icon)
		{
			DialogResult dResult;	

			SmartMessageBoxForm msgBox = new SmartMessageBoxForm();
			 
			SetFont(msgBox);

			msgBox.SetCustomMode(false);
			// Only the overloads that take MessageBoxButtons set a button mode; the one- and
			// two-argument overloads leave the form's default.
			msgBox.SetMsgBoxButtonMode(buttons);
			msgBox.SetMsgBoxIcon(icon);
			msgBox.SetThemeColor(m_ThemeColor);

			msgBox.SetMessageText(text);
			msgBox.SetCpationText(caption);
			msgBox.SetSize(m_iWidth,m_iHeight);
			msgBox.TopMost = m_bTopMost;

			dResult = msgBox.ShowDialog();
			msgBox.Dispose();

			return dResult;
		}

		public static DialogResult Show(string text,string caption,MessageBoxButtons buttons,MessageBoxIcon icon,MessageBoxDefaultButton dummy)
		{
			DialogResult dResult;	

			SmartMessageBoxForm msgBox = new SmartMessageBoxForm();
			 
			SetFont(msgBox);

			msgBox.SetCustomMode(false);
			msgBox.SetMsgBoxButtonMode(buttons);
			msgBox.SetMsgBoxIcon(icon);
			msgBox.SetThemeColor(m_ThemeColor);

			msgBox.SetMessageText(text);
			msgBox.SetCpationText(caption);
			msgBox.SetSize(m_iWidth,m_iHeight);
			msgBox.TopMost = m_bTopMost;

			dResult = msgBox.ShowDialog();
			msgBox.Dispose();

			return dResult;
		}

		#endregion


		#region Extend MessageBox

		//==========================    功能函式   ===========================

		public static bool TopMost
		{
			set
			{
				// The value is read when a box is built, so changing it does not affect a
				// non-blocking box that is already open.
				m_bTopMost = value;
			}
			get
			{
				return m_bTopMost;
			}
		}
		
		//==========================    外觀設置   ==========================

		/// <summary>
		/// 設定[欄位] Font.
		/// </summary>
		/// <param name="captionFont">欄位 Font object instance.</param>
		public static void SetCaptionFont(Font captionFont)
		{
			m_fCaptionFont = captionFont;
		}		
	  
		/// <summary>
		/// 設定[訊息] Font.
		/// </summary>
		/// <param name="messageFont">訊息 Font object instance.</param>
		public static void SetMessageFont(Font messageFont)
		{
			m_fMessageFont = messageFont;
		}

		/// <summary>
		/// 設定[按鈕] Font.
		/// </summary>
		/// <param name="buttonFont">按鈕 Font object instance.</param>
		public static void SetButtonFont(Font buttonFont)
		{
			m_fButtonFont = buttonFont;
		}
		

		/// <summary>
		/// 決定使用的[主題顏色].
		/// </summary>
		/// <param name="tColor">THEMECOLOR Enumeration variable.</param>
		public static void ThemeColor(THEMECOLOR tColor)
		{
			m_ThemeColor = tColor;
		}

		/// <summary>
		/// 設定 MessageBox 的 Width & Height.
		/// </summary>
		/// <param name="iWidth">寬度.</param>
		/// <param name="iHeight">高度.</param>
		public static void Size(int iWidth,int iHeight)
		{
			// Each dimension is clamped separately; for example, Size(30, 200) stores 50x200 and
			// Size(300, 10) stores 300x30.
			m_iWidth  = (iWidth<50 ? 50 : iWidth);
			m_iHeight = (iHeight<30 ? 30 : iHeight);
		}

		/// <summary>
		/// 設定[圖示].
		/// </summary>
		/// <param name="imgICON">圖示檔案 Image instance.</param>
		public static void ICONImage(Image imgICON)
		{
			m_imgICON = imgICON;
		}

		//==========================    Show 視窗   ==========================

		/// <summary>
		/// 開啟 SmartMessageBox 視窗 (DIY Caption & 1 Button & Icon)
		/// </summary>
		/// <param name="text">訊息方塊內容</param>
		/// <param name="caption">訊息方塊標題列</param>
		/// <param name="but1Text">按鈕1文字</param>
		/// <param name="MsgBoxIcon">ICON圖示(預設為 Customize)</param>
		/// <returns>回傳 CDialogResult.Button1 or CDialogResult.No</returns>
		public static CDialogResult Show_Ex(string text, string caption,string but1Text,CMsgBoxIcon MsgBoxIcon)
		{
			// Custom mode lets the caller label the buttons. The result is read from
			// CtDialogResult rather than from ShowDialog's return value.
			CDialogResult cResult;

			SmartMessageBoxForm msgBox = new SmartMessageBoxForm();
 
			// Set Font-------------------------------------------    
			SetFont(msgBox);

			// Set MsgBox Mode------------------------------------
			msgBox.SetCustomMode(true);

			// A Customize icon shows no standard icon and uses the shared image instead; every
			// other value is mapped to its MessageBoxIcon counterpart.
			if(MsgBoxIcon == CMsgBoxIcon.Customize)
			{
				msgBox.SetMsgBoxIcon(MessageBoxIcon.None);
 
				msgBox.SetImageICON(m_imgICON);
			}
			else
			{
				// This is the fallback when none of the cases below matches, so any unlisted
				// CMsgBoxIcon value displays as Asterisk.
				MessageBoxIcon msgIcon = MessageBoxIcon.Asterisk;
				switch(MsgBoxIcon)
				{
					case CMsgBoxIcon.Asterisk:
						msgIcon = MessageBoxIcon.Asterisk;
						break;
					case CMsgBoxIcon.Exclamation:
						msgIcon = MessageBoxIcon.Exclamation;
						break;
					case CMsgBoxIcon.Hand:
						msgIcon = MessageBoxIcon.Hand;
						break;
					case CMsgBoxIcon.None:
						msgIcon = MessageBoxIcon.None;
						break;
					case CMsgBoxIcon.Question:
						msgIcon = MessageBoxIcon.Question;
						break;
				}

				msgBox.SetMsgBoxIcon_Ex(msgIcon);
			}

			// Set Style------------------------------------------
			msgBox.SetThemeColor(m_ThemeColor);


			// Set Content----------------------------------------
			msgBox.SetMessageText(text);
			msgBox.SetCpationText(caption);
			msgBox.SetBut1Text(but1Text);
			// The button count is set explicitly; this overload always shows exactly one button,
			// whatever text is passed.
			msgBox.SetButCnt(1);

			// Set Window Properties------------------------------
			msgBox.SetSize(m_iWidth,m_iHeight);
			msgBox.TopMost = m_bTopMost;


			// Show Dialog----------------------------------------
			msgBox.ShowDialog();

			// Read before Dispose so the value comes from a form that has not yet been disposed.
			cResult = msgBox.CtDialogResult;


			msgBox.Dispose();

			return cResult;
		}


		/// <summary>
		/// 開啟 SmartMessageBox 視窗 (DIY Caption & 2 Button & Icon)
		/// </summary>
		/// <param name="text">訊息方塊內容</param>
		/// <param name="caption">訊息方塊標題列</param>
		/// <param name="but1Text">按鈕1文字</param>
		/// <param name="but2Text">按鈕2文字</param>
		/// <param name="MsgBoxIcon">ICON圖示(預設為 Customize)</param>
		/// <returns>回傳 CDialogResult.Button1 or CDialogResult.Button2 or CDialogResult.No</returns>
		public static CDialogResult Show_Ex(string text, string caption,string but1Text,string but2Text,CMsgBoxIcon MsgBoxIcon)
		{
			CDialogResult cResult;

			SmartMessageBoxForm msgBox = new SmartMessageBoxForm();
 
			// Set Font-------------------------------------------    
			SetFont(msgBox);

			// Set MsgBox Mode------------------------------------
			msgBox.SetCustomMode(true);

			if(MsgBoxIcon == CMsgBoxIcon.Customize)
			{
				msgBox.SetMsgBoxIcon(MessageBoxIcon.None);
 
				msgBox.SetImageICON(m_imgICON);
			}
			else
			{
				MessageBoxIcon msgIcon = MessageBoxIcon.Asterisk;
				switch(MsgBoxIcon)
				{
					case CMsgBoxIcon.Asterisk:
						msgIcon = MessageBoxIcon.Asterisk;
						break;
					case CMsgBoxIcon.Exclamation:
						msgIcon = MessageBoxIcon.Exclamation;
						break;
					case CMsgBoxIcon.Hand:
						msgIcon = MessageBoxIcon.Hand;
						break;
					case CMsgBoxIcon.None:
						msgIcon = MessageBoxIcon.None;
						break;
					case CMsgBoxIcon.Question:
						msgIcon = MessageBoxIcon.Question;
						break;
				}

				msgBox.SetMsgBoxIcon_Ex(msgIcon);
			}


			// Set Style------------------------------------------
			msgBox.SetThemeColor(m_ThemeColor);


			// Set Content----------------------------------------
			msgBox.SetMessageText(text);
			msgBox.SetCpationText(caption);
			msgBox.SetBut1Text(but1Text);
			msgBox.SetBut2Text(but2Text);
			// Exactly two buttons, so an empty but2Text still produces a second, blank button
			// instead of falling back to one.
			msgBox.SetButCnt(2);

			// Set Window Properties------------------------------
			msgBox.SetSize(m_iWidth,m_iHeight);
			msgBox.TopMost = m_bTopMost;


			// Show Dialog----------------------------------------
			msgBox.ShowDialog();

			cResult = msgBox.CtDialogResult;


			msgBox.Dispose();

			return cResult;
		}

		/// <summary>
		/// 開啟 SmartMessageBox 視窗 (DIY Caption & 3 Button & Icon)
		/// </summary>
		/// <param name="text">訊息方塊內容</param>
		/// <param name="caption">訊息方塊標題列</param>
		/// <param name="but1Text">按鈕1文字</param>
		/// <param name="but2Text">按鈕2文字</param>
		/// <param name="but3Text">按鈕3文字</param>
		/// <param name="MsgBoxIcon">ICON圖示(預設為 Customize)</param>
		/// <returns>回傳 CDialogResult.Button1 or CDialogResult.Button2 or CDialogResult.Button3 or CDialogResult.No</returns>
		public static CDialogResult Show_Ex(string text, string caption,string but1Text,string but2Text,string but3Text,CMsgBoxIcon MsgBoxIcon)
		{
			CDialogResult cResult;

			SmartMessageBoxForm msgBox = new SmartMessageBoxForm();
 
			// Set Font-------------------------------------------    
			SetFont(msgBox);

			// Set MsgBox Mode------------------------------------
			msgBox.SetCustomMode(true);

			if(MsgBoxIcon == CMsgBoxIcon.Customize)
			{
				msgBox.SetMsgBoxIcon(MessageBoxIcon.None);
 
				msgBox.SetImageICON(m_imgICON);
			}
			else
			{
				MessageBoxIcon msgIcon = MessageBoxIcon.Asterisk;
				switch(MsgBoxIcon)
				{
					case CMsgBoxIcon.Asterisk:
						msgIcon = MessageBoxIcon.Asterisk;
						break;
					case CMsgBoxIcon.Exclamation:
						msgIcon = MessageBoxIcon.Exclamation;
						break;
					case CMsgBoxIcon.Hand:
						msgIcon = MessageBoxIcon.Hand;
						break;
					case CMsgBoxIcon.None:
						msgIcon = MessageBoxIcon.None;
						break;
					case CMsgBoxIcon.Question:
						msgIcon = MessageBoxIcon.Question;
						break;
				}

				msgBox.SetMsgBoxIcon_Ex(msgIcon);
			}

			// Set Style------------------------------------------
			msgBox.SetThemeColor(m_ThemeColor);


			// Set Content----------------------------------------
			msgBox.SetMessageText(text);
			msgBox.SetCpationText(caption);
			msgBox.SetBut1Text(but1Text);
			msgBox.SetBut2Text(but2Text);
			msgBox.SetBut3Text(but3Text);
			// Exactly three buttons. Unlike Show_NoneBlocking, empty strings here do not reduce
			// the count.
			msgBox.SetButCnt(3);

			// Set Window Properties------------------------------
			msgBox.SetSize(m_iWidth,m_iHeight);
			msgBox.TopMost = m_bTopMost;


			// Show Dialog----------------------------------------
			msgBox.ShowDialog();

			cResult = msgBox.CtDialogResult;


			msgBox.Dispose();

			return cResult;
		}
		
		#endregion Extend SmartMessageBox


		#region "None-Blocking SmartMessageBox"

		/// <summary>
		/// Handlers receive the CtDialogResult of the non-blocking box at the moment it starts
		/// closing.
		/// </summary>
		public delegate void DialogCloseEventHandler(CDialogResult dResult);
 
		/// <summary>
		/// The same handle is disabled when a non-blocking box opens and re-enabled when it closes,
		/// so it must not be changed while a box is open.
		/// </summary>
		private static IntPtr		m_hPreOwnerHandle;
		private static DialogCloseEventHandler m_dcNoneBlockingDialogClosing;
		/// <summary>
		/// Only one non-blocking box exists at a time, and all the *_NoneBlocking setters act on
		/// this instance.
		/// </summary>
		private static SmartMessageBoxForm    m_mbNoneBlocking = null;


		public static IntPtr OwnerHandle
		{
            get { return m_hPreOwnerHandle; }
			set { m_hPreOwnerHandle = value; }
		}

		/// <summary>
		/// 註冊 MessageBox 關閉通知 Handler.
		/// </summary>
		public static event DialogCloseEventHandler OnNoneBlockingDialogClosing
		{
			// Handlers are kept in one static delegate, so they persist across every later
			// non-blocking box until they are removed.
			add    { m_dcNoneBlockingDialogClosing += value; } 
			remove { m_dcNoneBlockingDialogClosing -= value; }
		}

		/// <summary>
		/// Builds and shows the single non-blocking box, then returns at once; the outcome is
		/// delivered later through OnNoneBlockingDialogClosing. OwnerHandle should be assigned
		/// before this call.
		/// </summary>
		public static void Show_NoneBlocking(string text, string caption,string but1Text,string but2Text,string but3Text,CMsgBoxIcon MsgBoxIcon)
		{
			int iButCnt = 1;

			// A previous box is disposed and replaced, so a second call never leaves two
			// non-blocking boxes open.
			if(m_mbNoneBlocking != null)
			{
				m_mbNoneBlocking.Dispose();
				m_mbNoneBlocking = null;
			}

			m_mbNoneBlocking = new SmartMessageBoxForm();
 
			// Set Font-------------------------------------------    
			SetFont(m_mbNoneBlocking);

			// Set MsgBox Mode------------------------------------
			m_mbNoneBlocking.SetCustomMode(true);

			if(MsgBoxIcon == CMsgBoxIcon.Customize)
			{
				m_mbNoneBlocking.SetMsgBoxIcon(MessageBoxIcon.None);
 
				m_mbNoneBlocking.SetImageICON(m_imgICON);
			}
			else
			{
				MessageBoxIcon msgIcon = MessageBoxIcon.Asterisk;
				switch(MsgBoxIcon)
				{
					case CMsgBoxIcon.Asterisk:
						msgIcon = MessageBoxIcon.Asterisk;
						break;
					case CMsgBoxIcon.Exclamation:
						msgIcon = MessageBoxIcon.Exclamation;
						break;
					case CMsgBoxIcon.Hand:
						msgIcon = MessageBoxIcon.Hand;
						break;
					case CMsgBoxIcon.None:
						msgIcon = MessageBoxIcon.None;
						break;
					case CMsgBoxIcon.Question:
						msgIcon = MessageBoxIcon.Question;
						break;
				}

				m_mbNoneBlocking.SetMsgBoxIcon_Ex(msgIcon);
			}

			// Set Style------------------------------------------
			m_mbNoneBlocking.SetThemeColor(m_ThemeColor);

            
			// Set Content----------------------------------------
			m_mbNoneBlocking.SetMessageText(text);
			m_mbNoneBlocking.SetCpationText(caption);
			m_mbNoneBlocking.SetBut1Text(but1Text);
			// is Button OK Mode ?
			if (but2Text == "")
			{
				iButCnt = 1;
			}
			else
			{
				// is 2 Button Mode ?
				if(but3Text == "")
				{
					iButCnt = 2;
					m_mbNoneBlocking.SetBut2Text(but2Text);
				}				
				else
				{
					iButCnt = 3;
					m_mbNoneBlocking.SetBut2Text(but2Text);
					m_mbNoneBlocking.SetBut3Text(but3Text);
				}
			}

			m_mbNoneBlocking.SetButCnt(iButCnt);

			// Set Window Properties------------------------------
			m_mbNoneBlocking.SetSize(m_iWidth,m_iHeight);
			m_mbNoneBlocking.TopMost = m_bTopMost;


			// Show Dialog----------------------------------------
			DisableOwnerForm(m_hPreOwnerHandle, false);
			// The handler is attached to each new form, so every box gets exactly one
			// subscription.
			m_mbNoneBlocking.Closing += new CancelEventHandler(MsgBox_Closing);
 
			m_mbNoneBlocking.Show();

		}

		
		public static void Close_NoneBlocking()
		{
			if(m_mbNoneBlocking != null)
			{
				// Closing the form raises Closing, which runs MsgBox_Closing to re-enable the
				// owner and notify listeners.
				m_mbNoneBlocking.Close();
			}
		}

		public static void SetCaption_NoneBlocking(string strCaption)
		{
			if(m_mbNoneBlocking != null)
			{
				m_mbNoneBlocking.SetCpationText(strCaption);
				// Refresh repaints at once so the new text appears on the box that is already
				// showing.
				m_mbNoneBlocking.Refresh();
			}
		}

		public static void SetMessage_NoneBlocking(string strMessage)
		{
			if(m_mbNoneBlocking != null)
			{
				m_mbNoneBlocking.SetMessageText(strMessage);
				m_mbNoneBlocking.Refresh();
			}
		}

		public static void SetButsText_NoneBlocking(string strBut1Text,string strBut2Text,string strBut3Text)
		{
			if(m_mbNoneBlocking != null)
			{
				// An empty string leaves that button's text unchanged; the number of visible
				// buttons never changes here.
				if(strBut1Text != "")
					m_mbNoneBlocking.SetBut1Text(strBut1Text);
				if(strBut2Text != "")
					m_mbNoneBlocking.SetBut2Text(strBut2Text);
				if(strBut3Text != "")
					m_mbNoneBlocking.SetBut3Text(strBut3Text);

				m_mbNoneBlocking.Refresh();
			}
		}



		private static void MsgBox_Closing(object sender, CancelEventArgs e)
		{
			// The owner is re-enabled and the static reference to the closing box is cleared first,
			// then listeners are notified with its result; closing the modeless form disposes it.
			DisableOwnerForm(m_hPreOwnerHandle, true);
			SmartMessageBoxForm closingBox = (SmartMessageBoxForm)sender;
			if(m_mbNoneBlocking == closingBox)
				m_mbNoneBlocking = null;

			if(m_dcNoneBlockingDialogClosing != null)
			{
				m_dcNoneBlockingDialogClosing(closingBox.CtDialogResult);
			}
		}

		/// <summary>
		/// Despite the name, enable=true clears the WS_DISABLED bit and enable=false sets it. The
		/// current style is read and only that bit is changed, so every other style bit is
		/// preserved; for example, 0x14CF0000 becomes 0x1CCF0000 when disabled and returns to
		/// 0x14CF0000 when enabled.
		/// </summary>
		private static void DisableOwnerForm(IntPtr hwnd, bool enable)
		{
			uint WS_DISABLED = 0x08000000;

            if (!enable)
                SmartMessageBox.SetWindowLong(hwnd, -16, SmartMessageBox.GetWindowLong(hwnd, -16) | (int)WS_DISABLED);
            else
                SmartMessageBox.SetWindowLong(hwnd, -16, SmartMessageBox.GetWindowLong(hwnd, -16) & (int)~WS_DISABLED);

            // The desktop keeps a form's enabled state apart from its style word; a handle that is
            // no control of this program (or none) is left to the style word alone.
            Control owner = Control.FromHandle(hwnd);
            if (owner != null)
                owner.Enabled = enable;
		}

		#endregion './ None-Blocking SmartMessageBox
	}
}

using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using Microsoft.WindowsCE.Forms;
using System.Runtime.InteropServices;

namespace CalnoRix
{
	public class SmartMessageBox
	{
		private static THEMECOLOR g_ThemeColor; // 테마 색상.
		private static int g_iWidth;            // 너비.
		private static int g_iHeight;           // 높이.
		private static Image g_IconBmp;			// 커스트마이즈 ICON 이미지
		private static Font g_CaptionFont;       // 캡션 폰트
		private static Font g_MessageFont;       // 메시지 폰트
		private static Font g_ButtonFont;        // 버튼 폰트
		private static bool g_bTopMost = false;  // TopMost 여부
		private static IntPtr g_handleOwner;		// 조상 창을 명시적으로 설정하고자 할 때 조상 창의 핸들 값.
		public delegate void DialogCloseEventHandler(CDialogResult dResult);
		public static event SmartMessageBox.DialogCloseEventHandler OnNoneBlockingDialogClosing;

		private static SmartMessageBoxForm gp_NoneBlockingMsgBox;

		[DllImport("coredll.dll", CharSet = CharSet.Auto)]
		private static extern int GetWindowLong(IntPtr hwnd, int windowlong);

		[DllImport("coredll.dll", CharSet = CharSet.Auto)]
		private static extern int SetWindowLong(IntPtr hwnd, int windowlong, int newlong);

		public SmartMessageBox()
		{
		}

		public static bool TopMost
		{
			get { return g_bTopMost; }
			set { g_bTopMost = value; }
		}

		/// <summary>
		/// SmartMessageBox의 캡션 폰트 상수 값을 지정 합니다.
		/// </summary>
		/// <param name="captionFont">캡션 폰트 상수 값.</param>
		public static void SetCaptionFont(Font captionFont)
		{
			g_CaptionFont = captionFont;
		}

		/// <summary>
		/// SmartMessageBox의 메시지 폰트 상수 값을 지정 합니다.
		/// </summary>
		/// <param name="messageFont">메시지 폰트 상수 값.</param>
		public static void SetMessageFont(Font messageFont)
		{
			g_MessageFont = messageFont;
		}

		/// <summary>
		/// SmartMessageBox의 버튼 폰트 상수 값을 지정 합니다.
		/// </summary>
		/// <param name="buttonFont">버튼 폰트 상수 값.</param>
		public static void SetButtonFont(Font buttonFont)
		{
			g_ButtonFont = buttonFont;
		}

		private static void SetPopupFont(SmartMessageBoxForm msg)
		{
			if (g_CaptionFont != null)
				msg.SetCaptionFont(g_CaptionFont);

			if (g_MessageFont != null)
				msg.SetMessageFont(g_MessageFont);

			if (g_ButtonFont != null)
				msg.SetButtonFont(g_ButtonFont);
		}

		/// <summary>
		/// SmartMessageBox를 화면에 표시 합니다.
		/// </summary>
		/// <param name="text">메시지 박스의 문자열.</param>
		/// <returns>Dialog 버튼</returns>
		public static DialogResult Show(String text)
		{
			DialogResult result;
			SmartMessageBoxForm msg;

			msg = new SmartMessageBoxForm();
			SetPopupFont(msg);

			msg.SetCustomMode(false);
			msg.SetMsgBoxIcon(MessageBoxIcon.None);
			msg.SetThemeColor(g_ThemeColor);
			msg.SetMessageText(text);
			msg.SetSize(g_iWidth, g_iHeight);
			msg.TopMost = g_bTopMost;

			result = msg.ShowDialog();
			msg.Dispose();

			return result;
		}

		/// <summary>
		/// SmartMessageBox를 화면에 표시 합니다.
		/// </summary>
		/// <param name="text">메시지 박스의 문자열.</param>
		/// <param name="caption">메시지 박스의 제목.</param>
		/// <returns>Dialog 버튼</returns>
		public static DialogResult Show(String text, String caption)
		{
			DialogResult result;
			SmartMessageBoxForm msg;

			msg = new SmartMessageBoxForm();
			SetPopupFont(msg);

			msg.SetCustomMode(false);
			msg.SetMsgBoxIcon(MessageBoxIcon.None);
			msg.SetThemeColor(g_ThemeColor);
			msg.SetMessageText(text);
			msg.SetCpationText(caption);
			msg.SetSize(g_iWidth, g_iHeight);
			msg.TopMost = g_bTopMost;

			result = msg.ShowDialog();
			msg.Dispose();

			return result;
		}

		/// <summary>
		/// SmartMessageBox를 화면에 표시 합니다.
		/// </summary>
		/// <param name="text">메시지 박스의 문자열.</param>
		/// <param name="caption">메시지 박스의 제목.</param>
		/// <param name="buttons">표시될 버튼.</param>
		/// <param name="icon">대화상자에 표시될 아이콘.</param>
		/// <returns>Dialog 버튼</returns>
		public static DialogResult Show(String text, String caption, MessageBoxButtons buttons, MessageBoxIcon icon)
		{
			DialogResult result;
			SmartMessageBoxForm msg;

			msg = new SmartMessageBoxForm();
			SetPopupFont(msg);

			msg.SetCustomMode(false);
			msg.SetMsgBoxButtonMode(buttons);
			msg.SetMsgBoxIcon(icon);
			msg.SetThemeColor(g_ThemeColor);
			msg.SetMessageText(text);
			msg.SetCpationText(caption);
			msg.SetSize(g_iWidth, g_iHeight);

			msg.TopMost = g_bTopMost;

			result = msg.ShowDialog();

			msg.Dispose();

			return result;
		}

		/// <summary>
		/// SmartMessageBox를 화면에 표시 합니다.
		/// </summary>
		/// <param name="text">메시지 박스의 문자열.</param>
		/// <param name="caption">메시지 박스의 제목.</param>
		/// <param name="buttons">표시될 버튼.</param>
		/// <param name="icon">대화상자에 표시될 아이콘.</param>
		/// <param name="dummy">NOTE: 이 파라메터는 무시된다. Legacy 코드와 맞추기 위해서 추가하였다.</param>
		/// <returns>Dialog 버튼</returns>
		public static DialogResult Show(String text, String caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton dummy)
		{
			DialogResult result;
			SmartMessageBoxForm msg;

			msg = new SmartMessageBoxForm();
			SetPopupFont(msg);

			msg.SetCustomMode(false);
			msg.SetMsgBoxButtonMode(buttons);
			msg.SetMsgBoxIcon(icon);
			msg.SetThemeColor(g_ThemeColor);
			msg.SetMessageText(text);
			msg.SetCpationText(caption);
			msg.SetSize(g_iWidth, g_iHeight);

			msg.TopMost = g_bTopMost;

			result = msg.ShowDialog();

			msg.Dispose();

			return result;
		}

		/// <summary>
		/// 화면에 보여질 SmartMessageBox의 색상을 결정 합니다.
		/// </summary>
		/// <param name="tColor">THEMECOLOR 구조체의 Color 값.</param>
		public static void ThemeColor(THEMECOLOR tColor)
		{
			g_ThemeColor = tColor;
		}

		/// <summary>
		/// 화면에 보여질 SmartMessageBox의 크기를 조정합니다.
		/// </summary>
		/// <param name="iWidth">int 값으로 너비를 지정 합니다.</param>
		/// <param name="iHeight">int 값으로 높이를 지정 합니다.</param>
		public static void Size(int iWidth, int iHeight)
		{
			if (iWidth < 50)
				g_iWidth = 50;
			else
				g_iWidth = iWidth;

			if (iHeight < 30)
				g_iHeight = 30;
			else
				g_iHeight = iHeight;
		}
		
		/// <summary>
		/// MsgBoxIcon이 Customize 일 경우의 표시될 ICON을 변경한다
		/// 이미지의 크기는 32X32이다
		/// </summary>
		/// <param name="imgICON">아이콘 이미지</param>
		public static void ICONImage(Image imgICON)
		{
			g_IconBmp = imgICON;
		}

		/// <summary>
		/// Customize된 SmartMessageBox를 화면에 표시 합니다.
		/// </summary>
		/// <param name="text">메시지 박스의 문자열.</param>
		/// <param name="caption">메시지 박스의 제목.</param>
		/// <param name="but1Text">버튼 1의 텍스트.</param>
		/// <param name="MsgBoxIcon">메시지 박스에 표시될 아이콘.</param>
		/// <returns>사용자가 선택한 값.</returns>
		public static CDialogResult Show_Ex(String text, String caption, String but1Text, CMsgBoxIcon MsgBoxIcon)
		{
			CDialogResult result;
			SmartMessageBoxForm msg;
			MessageBoxIcon icon;

			msg = new SmartMessageBoxForm();
			SetPopupFont(msg);

			msg.SetCustomMode(true);
			if (MsgBoxIcon == CMsgBoxIcon.Customize)
			{
				msg.SetMsgBoxIcon(MessageBoxIcon.None);
				msg.SetImageICON(g_IconBmp);
			}
			else
			{
				icon = MessageBoxIcon.Asterisk;
				switch (MsgBoxIcon)
				{
					case CMsgBoxIcon.Asterisk:
						icon = MessageBoxIcon.Asterisk;
						break;
					case CMsgBoxIcon.Exclamation:
						icon = MessageBoxIcon.Exclamation;
						break;
					case CMsgBoxIcon.Hand:
						icon = MessageBoxIcon.Hand;
						break;
					case CMsgBoxIcon.None:
						icon = MessageBoxIcon.None;
						break;
					case CMsgBoxIcon.Question:
						icon = MessageBoxIcon.Question;
						break;
				}

				msg.SetMsgBoxIcon_Ex(icon);
			}

			msg.SetThemeColor(g_ThemeColor);
			msg.SetMessageText(text);
			msg.SetCpationText(caption);
			msg.SetBut1Text(but1Text);
			msg.SetButCnt(1);
			msg.SetSize(g_iWidth, g_iHeight);

			msg.TopMost = g_bTopMost;

			msg.ShowDialog();

			result = msg.CtDialogResult;
			msg.Dispose();

			return result;
		}

		/// <summary>
		/// Customize된 SmartMessageBox를 화면에 표시 합니다.
		/// </summary>
		/// <param name="text">메시지 박스의 문자열.</param>
		/// <param name="caption">메시지 박스의 제목.</param>
		/// <param name="but1Text">버튼 1의 텍스트.</param>
		/// <param name="but2Text">버튼 2의 텍스트.</param>
		/// <param name="MsgBoxIcon">메시지 박스에 표시될 아이콘.</param>
		/// <returns>사용자가 선택한 값.</returns>
		public static CDialogResult Show_Ex(String text, String caption, String but1Text, String but2Text, CMsgBoxIcon MsgBoxIcon)
		{
			CDialogResult result;
			SmartMessageBoxForm msg;
			MessageBoxIcon icon;

			msg = new SmartMessageBoxForm();
			SetPopupFont(msg);

			msg.SetCustomMode(true);
			if (MsgBoxIcon == CMsgBoxIcon.Customize)
			{
				msg.SetMsgBoxIcon(MessageBoxIcon.None);
				msg.SetImageICON(g_IconBmp);
			}
			else
			{
				icon = MessageBoxIcon.Asterisk;
				switch (MsgBoxIcon)
				{
					case CMsgBoxIcon.Asterisk:
						icon = MessageBoxIcon.Asterisk;
						break;
					case CMsgBoxIcon.Exclamation:
						icon = MessageBoxIcon.Exclamation;
						break;
					case CMsgBoxIcon.Hand:
						icon = MessageBoxIcon.Hand;
						break;
					case CMsgBoxIcon.None:
						icon = MessageBoxIcon.None;
						break;
					case CMsgBoxIcon.Question:
						icon = MessageBoxIcon.Question;
						break;
				}

				msg.SetMsgBoxIcon_Ex(icon);
			}

			msg.SetThemeColor(g_ThemeColor);
			msg.SetMessageText(text);
			msg.SetCpationText(caption);
			msg.SetBut1Text(but1Text);
			msg.SetBut2Text(but2Text);
			msg.SetButCnt(2);
			msg.SetSize(g_iWidth, g_iHeight);

			msg.TopMost = g_bTopMost;

			msg.ShowDialog();

			result = msg.CtDialogResult;
			msg.Dispose();

			return result;
		}

		/// <summary>
		/// Customize된 SmartMessageBox를 화면에 표시 합니다.
		/// </summary>
		/// <param name="text">메시지 박스의 문자열.</param>
		/// <param name="caption">메시지 박스의 제목.</param>
		/// <param name="but1Text">버튼 1의 텍스트.</param>
		/// <param name="but2Text">버튼 2의 텍스트.</param>
		/// <param name="but3Text">버튼 3의 텍스트.</param>
		/// <param name="MsgBoxIcon">메시지 박스에 표시될 아이콘.</param>
		/// <returns>사용자가 선택한 값.</returns>
		public static CDialogResult Show_Ex(String text, String caption, String but1Text, String but2Text, String but3Text, CMsgBoxIcon MsgBoxIcon)
		{
			CDialogResult result;
			SmartMessageBoxForm msg;
			MessageBoxIcon icon;

			msg = new SmartMessageBoxForm();
			SetPopupFont(msg);

			msg.SetCustomMode(true);
			if (MsgBoxIcon == CMsgBoxIcon.Customize)
			{
				msg.SetMsgBoxIcon(MessageBoxIcon.None);
				msg.SetImageICON(g_IconBmp);
			}
			else
			{
                icon = MessageBoxIcon.Information;
				switch (MsgBoxIcon)
				{
					case CMsgBoxIcon.Asterisk:
                        icon = MessageBoxIcon.Information;
						break;
					case CMsgBoxIcon.Exclamation:
						icon = MessageBoxIcon.Exclamation;
						break;
					case CMsgBoxIcon.Hand:
						icon = MessageBoxIcon.Hand;
						break;
					case CMsgBoxIcon.None:
						icon = MessageBoxIcon.None;
						break;
					case CMsgBoxIcon.Question:
						icon = MessageBoxIcon.Question;
						break;
				}

				msg.SetMsgBoxIcon_Ex(icon);
			}

			msg.SetThemeColor(g_ThemeColor);
			msg.SetMessageText(text);
			msg.SetCpationText(caption);
			msg.SetBut1Text(but1Text);
			msg.SetBut2Text(but2Text);
			msg.SetBut3Text(but3Text);
			msg.SetButCnt(3);
			msg.SetSize(g_iWidth, g_iHeight);

			msg.TopMost = g_bTopMost;

			msg.ShowDialog();

			result = msg.CtDialogResult;
			msg.Dispose();

			return result;
		}

        #region Show_Ex NoneBlocking 버전
        //############################################################################
		//-- NonBlocking Message --//

		/// <summary>
		/// 조상 창의 윈도우 핸들 값을 얻거나 설정 합니다.
		/// - Show_NoneBlocking(...)으로 출력되는 Form이 표시되는 동안 조상 창을 비활성화 시키는 데 사용됩니다.
		/// </summary>
		public static IntPtr OwnerHandle
		{
			get { return g_handleOwner; }
			set { g_handleOwner = value; }
		}

		private static void SetOwnerHandle(IntPtr hOwner, bool bShow)
		{
			int nOwner_Hwnd_Extended_Flags;
              
			const int GWL_STYLE = -16;								// 스타일 Flag 값을 얻기 위한 Param1 값.
			const int WS_DISABLED = 0x08000000;

			nOwner_Hwnd_Extended_Flags = GetWindowLong(hOwner, GWL_STYLE);

			SetWindowLong(hOwner, GWL_STYLE, ((nOwner_Hwnd_Extended_Flags & ~WS_DISABLED) | (bShow == true ? 0x00 : WS_DISABLED)));
		}

		/// <summary>
		/// 결과 알림창에 추가 버튼을 처리 할 수 있도록 확장됨
		/// 추가 버튼의 Caption이 ""이면 무시됨
		/// </summary>
		/// <param name="text">메시지 박스의 문자열.</param>
		/// <param name="caption">메시지 박스의 제목.</param>
		/// <param name="but1Text">버튼 1의 텍스트.</param>
		/// <param name="but2Text">버튼 2의 텍스트.</param>
		/// <param name="but3Text">버튼 3의 텍스트.</param>
		/// <param name="MsgBoxIcon">메시지 박스에 표시될 아이콘.</param>
		public static void Show_NoneBlocking(String text, String caption, String but1Text, String but2Text, String but3Text, CMsgBoxIcon MsgBoxIcon)
		{
			MessageBoxIcon icon;
			int iButtonCnt = 0;

			if (gp_NoneBlockingMsgBox != null)
			{
				gp_NoneBlockingMsgBox.Dispose();
				gp_NoneBlockingMsgBox = null;
			}

			gp_NoneBlockingMsgBox = new SmartMessageBoxForm();
			SetPopupFont(gp_NoneBlockingMsgBox);

			gp_NoneBlockingMsgBox.SetCustomMode(true);
			if (MsgBoxIcon == CMsgBoxIcon.Customize)
			{
				gp_NoneBlockingMsgBox.SetMsgBoxIcon(MessageBoxIcon.None);
				gp_NoneBlockingMsgBox.SetImageICON(g_IconBmp);
			}
			else
			{
				icon = MessageBoxIcon.Asterisk;
				switch (MsgBoxIcon)
				{
					case CMsgBoxIcon.Asterisk:
						icon = MessageBoxIcon.Asterisk;
						break;
					case CMsgBoxIcon.Exclamation:
						icon = MessageBoxIcon.Exclamation;
						break;
					case CMsgBoxIcon.Hand:
						icon = MessageBoxIcon.Hand;
						break;
					case CMsgBoxIcon.None:
						icon = MessageBoxIcon.None;
						break;
					case CMsgBoxIcon.Question:
						icon = MessageBoxIcon.Question;
						break;
				}

				gp_NoneBlockingMsgBox.SetMsgBoxIcon_Ex(icon);
			}

			gp_NoneBlockingMsgBox.SetThemeColor(g_ThemeColor);
			gp_NoneBlockingMsgBox.SetMessageText(text);
			gp_NoneBlockingMsgBox.SetCpationText(caption);
			gp_NoneBlockingMsgBox.SetBut1Text(but1Text);

			// 버튼 개수 처리
			if (but2Text == "") {
				iButtonCnt = 1;
			} else {
			  if (but3Text == "")  {
			    iButtonCnt = 2;
			    gp_NoneBlockingMsgBox.SetBut2Text(but2Text);
			  } else {
			    iButtonCnt = 3;
			    gp_NoneBlockingMsgBox.SetBut2Text(but2Text);
			    gp_NoneBlockingMsgBox.SetBut3Text(but3Text);
			  }
			}

			gp_NoneBlockingMsgBox.SetButCnt(iButtonCnt);
			gp_NoneBlockingMsgBox.SetSize(g_iWidth, g_iHeight);

			gp_NoneBlockingMsgBox.TopMost = g_bTopMost;

			SetOwnerHandle(SmartMessageBox.OwnerHandle, false);

			gp_NoneBlockingMsgBox.Closing += new CancelEventHandler(OnFormClose);
			gp_NoneBlockingMsgBox.Show();
		}
		/// <summary>
		/// Show_NoneBlocking으로 출력한 SmartMessageBox를 강제 종료함
		/// </summary>
		public static void Close_NoneBlocking()
		{
			if (gp_NoneBlockingMsgBox != null)
				gp_NoneBlockingMsgBox.Close();
		}

		/// <summary>
		/// SmartMessageBox의 제목을 변경
		/// </summary>
		/// <param name="strCaption">제목</param>
		public static void SetCaption_NoneBlocking(String strCaption)
		{
			if (gp_NoneBlockingMsgBox == null)
				return;

			gp_NoneBlockingMsgBox.SetCpationText(strCaption);
			gp_NoneBlockingMsgBox.Refresh();
		}

		/// <summary>
		/// SmartMessageBox에 메시지 표시
		/// </summary>
		/// <param name="strMessage">메시지</param>
		public static void SetMessage_NoneBlocking(String strMessage)
		{
			if (gp_NoneBlockingMsgBox == null)
				return;

			gp_NoneBlockingMsgBox.SetMessageText(strMessage);
			gp_NoneBlockingMsgBox.Refresh();
		}

		/// <summary>
		/// SmartMessageBox 버튼 제목을 변경
		/// 제목을 ""으로 셋팅할 경우 무시
		/// </summary>
		/// <param name="strBut1Text">버튼 1 제목</param>
		/// <param name="strBut2Text">버튼 2 제목</param>
		/// <param name="strBut3Text">버튼 3 제목</param>
		public static void SetButsText_NoneBlocking(String strBut1Text, String strBut2Text, String strBut3Text)
		{
			if (gp_NoneBlockingMsgBox == null)
				return;


			// note : ""이면 무시
			if (strBut1Text != "")
				gp_NoneBlockingMsgBox.SetBut1Text(strBut1Text);
			if (strBut2Text != "")
				gp_NoneBlockingMsgBox.SetBut2Text(strBut2Text);
			if (strBut3Text != "")
				gp_NoneBlockingMsgBox.SetBut3Text(strBut3Text);
			gp_NoneBlockingMsgBox.Refresh();
		}

		private static void OnFormClose(Object sender, CancelEventArgs cEventArgs)
		{
			// 조상 창을 다시 활성화 시킨다.
			SetOwnerHandle(SmartMessageBox.OwnerHandle, true);

			SmartMessageBoxForm closingBox = (SmartMessageBoxForm)sender;
			if (gp_NoneBlockingMsgBox == closingBox)
				gp_NoneBlockingMsgBox = null;

			if (OnNoneBlockingDialogClosing != null)
				OnNoneBlockingDialogClosing(closingBox.CtDialogResult);

			closingBox.Closed += new EventHandler(OnFormClosed);
		}

		private static void OnFormClosed(Object sender, EventArgs eventArgs)
		{
			((SmartMessageBoxForm)sender).Dispose();
		}

		/// <summary>
		/// SmartMessageBox class의 static member 데이터를 설정 합니다.
		/// </summary>
        static SmartMessageBox()
        {
			// Set Defualt Data
			g_CaptionFont = null;
			g_MessageFont = null;
			g_ButtonFont = null;

			SmartMessageBox.ThemeColor(THEMECOLOR.HNS);
			SmartMessageBox.Size(250, 160);
        }
        #endregion
    }
}

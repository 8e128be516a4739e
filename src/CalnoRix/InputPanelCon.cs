/*
 * Switches the Windows CE soft input panel between two input methods, moves it, and presses
 * NumLock, all through coredll calls. The keyboard mode indexes a two-entry GUID table. The
 * position getters read the live panel rectangle with SipGetInfo, while the setters write through
 * SetSipPoint using both cached coordinates.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;


namespace CalnoRix
{
	/// <summary>
	/// WinCE dll 임포트 방법을 통해 Windows에 설정 되어있는 IME를 제어하기 위한 Class 입니다.
	/// </summary>
	public class InputPanelCon
	{

		public enum KEYBOARDMODE : int { SMALL = 0, LARGE = 1 }

		/// <summary>
		/// Indexed by the KEYBOARDMODE value: SMALL (0) picks the first GUID and LARGE (1) the
		/// second.
		/// </summary>
		private Guid[] pGuidList;

		private KEYBOARDMODE _keyboard_mode;




		public InputPanelCon()
		{
			// Only the cache is set to SMALL; no input method is selected until Current_KeyBoard
			// is assigned.
			_keyboard_mode = KEYBOARDMODE.SMALL;
			pGuidList = new Guid[2];
			pGuidList[0] = new Guid("7AABCFD4-3D21-457C-87F2-CB5154BC21AA");//일반 Keyboard
			pGuidList[1] = new Guid("22C4DBF0-3F5B-4126-962E-5B390B61C714");//큰  Keyboard
		}

		public KEYBOARDMODE Current_KeyBoard
		{
			get
			{
				// Returns the last value assigned here, not the input method that is actually
				// active.
				return _keyboard_mode;
			}
			set
			{
				// The field is updated before the lookup, so an enum value outside 0..1 is stored
				// and then throws IndexOutOfRangeException.
				_keyboard_mode = value;
				SipSetCurrentIM(pGuidList[(int)_keyboard_mode].ToByteArray());
			}
		}

	




		#region 다음의 코드는 윈도우의 IME를 제어하기 위한 부분 입니다.

		private int _x_position;
		private int _y_position;

		public int XPosition
		{
			get
			{
				SipInfo pRectInfo;
				pRectInfo = new SipInfo();
				pRectInfo.cbSize = System.Runtime.InteropServices.Marshal.SizeOf(pRectInfo);
				SipGetInfo(ref pRectInfo);
				_x_position = pRectInfo.sipRect.Left;
				return _x_position;
			}
			set
			{
				// Moves the panel using the cached _y_position, which is 0 until YPosition is read
				// or set, so read YPosition first to keep the panel's current vertical position.
				_x_position = value;
				SetSipPoint(_x_position,_y_position);
			}
		}

		public int YPosition
		{
			get
			{
				SipInfo pRectInfo;
				pRectInfo = new SipInfo();
				pRectInfo.cbSize = System.Runtime.InteropServices.Marshal.SizeOf(pRectInfo);
				SipGetInfo(ref pRectInfo);
				_y_position = pRectInfo.sipRect.Top;
				return _y_position;
			}
			set
			{
				// Uses the cached _x_position, so read XPosition first to keep the horizontal
				// position.
				_y_position = value;
				SetSipPoint(_x_position,_y_position);
			}
		}

		/// <summary>
		/// KeyBoard 좌표를 설정한다.
		/// </summary>
		private void SetSipPoint(int pt1,int pt2)
		{
			SipInfo pRectInfo;
			pRectInfo = new SipInfo();
			// cbSize must be set before SipGetInfo. If the query fails, the panel is left
			// untouched; otherwise the panel is moved to the two coordinates, and every other
			// field is written back as read. sipRect holds the native RECT, so its Width and
			// Height are the right and bottom edges and move with it.
			pRectInfo.cbSize = System.Runtime.InteropServices.Marshal.SizeOf(pRectInfo);
			bool nRet = SipGetInfo(ref pRectInfo);
			if (nRet)
			{
				pRectInfo.sipRect.Width += pt1 - pRectInfo.sipRect.X;
				pRectInfo.sipRect.Height += pt2 - pRectInfo.sipRect.Y;
				pRectInfo.sipRect.X = pt1;
				pRectInfo.sipRect.Y = pt2;
				SipSetInfo(ref pRectInfo);
			}
		}

		#endregion

		#region 다음의 코드는 윈도우의 IME를 제어하기 위한 DllImport 입니다.

		/// <summary>
		/// 현재 IM을 설정한다.
		/// </summary>
		[DllImport("coredll.dll", SetLastError=true)]
		public static extern bool SipSetCurrentIM(byte[] id);

		/// <summary>
		/// Sip의 상태 정보를 설정한다.
		/// </summary>
		[DllImport("coredll.dll", SetLastError=true)]
		private static extern bool SipSetInfo(ref SipInfo pRectInfo);

		/// <summary>
		/// Sip의 상태 정보를 가져온다.
		/// </summary>
		/// <param name="pRectInfo">Sip 정보를 담고 있는 SipInfo 참조 객체</param>
		[DllImport("coredll.dll", SetLastError=true)]
		private static extern bool SipGetInfo(ref SipInfo pRectInfo);

		/// <summary>
		/// SIP 관련 정보를 가져오거나, 변경할 경우 사용 되는 convert된 구조체
		/// </summary>
		[StructLayout (LayoutKind.Sequential, CharSet = CharSet.Auto)]private struct SipInfo 
		{ 
			public int cbSize; // 구조체의 크기 
			public int fdwFlags;
			public Rectangle visibleDesktop; // 사용 가능한 desktop 영역 
			public Rectangle sipRect; // Sip interior 좌표계 
			public int imDataSize; // imData의 Size
			public System.IntPtr imData; // IM 정보 저장 공간 
		}

		#endregion
		/// <summary>
		///	NumLock Key를 강제로 눌림
		/// </summary>
		[DllImport("coredll.dll", SetLastError=true)]
		private static extern void keybd_event(byte  bVk, byte bScan , int dwFlags , int dwExtraInfo);

		public void NumLockKey()
		{
			// Flags 0 and then 2 send key down and then key up, so NumLock is pressed and released
			// once.
			keybd_event((byte)0x90, (byte)0x00, 0, 0);
			keybd_event((byte)0x90, (byte)0x00, 2, 0);
		}
	}
}

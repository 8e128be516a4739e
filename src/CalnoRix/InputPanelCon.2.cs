/*
 * Controls the Windows CE soft input panel through coredll. It switches the active input method
 * between two keyboard GUIDs, reads and moves the panel's input area, and sends a Num Lock key
 * press. Each position getter queries the panel and caches the result in left or top. Each
 * position setter passes the cached value of the other coordinate to SetSipPos, so the other
 * coordinate should be read or set first. Otherwise its field still holds 0 or a stale value.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using Microsoft.WindowsCE.Forms;

namespace CalnoRix
{
    /// <summary>
    /// InputPanelCon에 대한 요약 설명입니다.
    /// </summary>
    public class InputPanelCon
    {
        // API Declaraion //

        [DllImport("coredll.dll", SetLastError = true)]
        public static extern bool SipSetCurrentIM(byte[] id);

        [DllImport("coredll.dll", SetLastError = true)]
        static extern bool SipSetInfo(ref SipInfo info); // Sets SIP info

        [DllImport("coredll.dll", SetLastError = true)]
        static extern bool SipGetInfo(ref SipInfo info); // Gets SIP info



        [DllImport("coredll.dll", SetLastError = true)]
        static extern void keybd_event(byte virtualKey, byte scanCode, int flags, int extraInfo);


        const uint VK_NUMLOCK = 0x90;
        const int KEYEVENTF_KEYUP = 2;

        /// <summary>
        /// The array is indexed by (int)KEYBOARDMODE, so SMALL selects the first GUID and LARGE the
        /// second; the enum order and this array order must stay aligned.
        /// </summary>
        Guid[] KEYBD_GUIDS =
		{
			new Guid("68B3A2BB-8F0D-4cb8-B0CD-E8C3291DB264"), //Guid for the small keyboard aka the SIPGUID_KeyboardNarrow 
		    new Guid("315E1DB3-AE8C-48ba-A9F9-2DBAD33E9DF6")  //Guid for the large keyboard aka the SIPGUID_KeyboardFull || SIPGUID_NULL
		};


        public enum KEYBOARDMODE
        {
            /// <summary>
            /// 숫자키패드 키보드(작은  키보드)
            /// </summary>
            SMALL,

            /// <summary>
            /// 알파벳키 키보드(큰 키보드)
            /// </summary>
            LARGE
        };


        /// <summary>
        /// Holds the last mode assigned through Current_KeyBoard only; it starts as SMALL and is
        /// never refreshed from the device, so it can differ from the input method actually active.
        /// </summary>
        KEYBOARDMODE current_kb;
        public KEYBOARDMODE Current_KeyBoard
        {
            get { return current_kb; }
            set
            {
                current_kb = value;
                // The input method is switched on every assignment, even when the value equals the
                // current one.
                SipSetCurrentIM(KEYBD_GUIDS[(int)current_kb].ToByteArray());
            }
        }



        private int left;
        public int XPosition
        {
            get
            {
                SipInfo inf = new SipInfo();

                // SipGetInfo needs Size set to the struct's marshalled size before the call.
                inf.Size = Marshal.SizeOf(inf);

                SipGetInfo(ref inf);

                // The result of SipGetInfo is not checked, so on failure this returns the zero
                // left edge of the freshly created struct.
                left = inf.InputArea.Left;

                return left;
            }

            set
            {
                left = value;
                SetSipPos(left, top);
            }
        }

        private int top;
        public int YPosition
        {
            get
            {
                SipInfo inf = new SipInfo();

                inf.Size = Marshal.SizeOf(inf);

                SipGetInfo(ref inf);

                top = inf.InputArea.Top;

                return top;
            }
            set
            {
                top = value;
                SetSipPos(left, top);
            }
        }


        /// <summary>
        /// Field order and types must match the native SIPINFO layout, because the struct is passed
        /// by reference to SipGetInfo and SipSetInfo.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        private struct SipInfo
        {
            public int Size;
            public int Flags;
            public Rectangle VisibleArea;
            public Rectangle InputArea;
            public int DataSize;
            public IntPtr Data;
        }


        void SetSipPos(int x, int y)
        {
            SipInfo inf = new SipInfo();

            inf.Size = Marshal.SizeOf(inf);

            if (SipGetInfo(ref inf) == true)
            {
                // Rectangle marshals as four ints, so the fields named Width and Height hold the
                // native right and bottom edges. Adding the shift to them moves the area without
                // resizing it. For example, left 0 and right 240 with new x 10 give left 10 and
                // right 250.
                inf.InputArea.Width += x - inf.InputArea.X;
                inf.InputArea.Height += y - inf.InputArea.Y;
                inf.InputArea.X = x;
                inf.InputArea.Y = y;
                SipSetInfo(ref inf);
            }
        }




        /// <summary>
        /// Simulates one Num Lock press by sending key-down and then key-up (flag 2), so the key is
        /// not left reported as held.
        /// </summary>
        public void NumLockKey()
        {
            keybd_event((byte)VK_NUMLOCK, 0, 0, 0);
            keybd_event((byte)VK_NUMLOCK, 0, KEYEVENTF_KEYUP, 0);
        }
    }


}

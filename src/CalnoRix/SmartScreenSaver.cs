/*
 * What SmartScreenSaverForm draws: the message, its font and colours, the screen size, how the text
 * moves and how often it is redrawn.
 */
using System.Collections;

namespace CalnoRix
{
    public class SmartScreenSaver
    {
        public enum TEXTDRAWMOVETYPECODE { FLICKER_RANDOM, DIAGONAL_MOVE }

        public class TEXTDRAWINFOS
        {
            public int iDisplayWidth;
            public int iDisplayHeight;
            public string strFontName;
            public int iFontSize;
            public bool bFontBold;
            /// <summary>System.Drawing.Color items, drawn in turn.</summary>
            public ArrayList cFontColors = new ArrayList();
            public string strMessage;
            public TEXTDRAWMOVETYPECODE eMoveType;
            public int iMoveSpeedStepMax;
            /// <summary>Milliseconds between two redraws.</summary>
            public int iRefreshInterval;
        }
    }
}

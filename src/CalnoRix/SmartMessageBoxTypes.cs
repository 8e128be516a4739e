/*
 * The enums of SmartMessageBox and SmartMessageBoxForm. CDialogResult.No means that no button was
 * released; the default theme HNS draws as DRATATRA.
 */
namespace CalnoRix
{
    public enum CDialogResult { No, Button1, Button2, Button3 }

    public enum CMsgBoxIcon { None, Asterisk, Exclamation, Hand, Question, Customize }

    public enum CMsgBoxButtons { OK, OKCancel, AbortRetryIgnore, YesNoCancel, YesNo, RetryCancel, Customize }

    public enum THEMECOLOR
    {
        DRATATRA, WHITE, LIGHTGRAY, SILVER, GRAY, DARKGRAY, BLACK, LIGHTPURPLE, MEDIUMPURPLE, BLUE, DEEPBLUE, NAVY,
        INDIGO, LIGHTBLUE, SKYBLUE, LIGHTSKYBLUE, ROYALBLUE, DARKBLUE, VIOLET, PALETURQUOISE, AQUAMARINE, CYAN,
        TURQUOISE, TEAL, DARKSLATEGRAY, LIGHTGREEN, PALEGREEN, LIME, MEDIUMSEAGREEN, GREEN, DARKGREEN, LEMONCHIFFON,
        LIGHTGOLDENROD, YELLOW, KHAKI, OLIVE, DARKOLIVER, PALEPINK, LIGHTCORAL, RED, BLUSH, MAROON, FIREBRICK, PINK,
        MAGENTA, FUCHSIA, ORCHID, PURPLE, DARKPURPLE, MIDNIGHTBLUE, PINEGREEN, DEEPNAVY, NEUTRALGRAY, DEEPPURPLE,
        HNS = DRATATRA,
    }
}

/*
 * Stand-in for the part of the .NET Compact Framework assembly Microsoft.WindowsCE.Forms that CalnoRix
 * uses: LogFont and its enums (SmartProgressBar.CreateRotatedFont). That assembly has no desktop build.
 * The field order follows the Win32 LOGFONT layout so that Font.FromLogFont can read it.
 */
using System.Runtime.InteropServices;

namespace Microsoft.WindowsCE.Forms
{
    public enum LogFontWeight { Normal = 400, Bold = 700 }

    public enum LogFontCharSet : byte { Default = 1 }

    public enum LogFontPrecision : byte { Default = 0 }

    public enum LogFontClipPrecision : byte { Default = 0 }

    public enum LogFontQuality : byte { Default = 0 }

    public enum LogFontPitchAndFamily : byte { Default = 0 }

    [StructLayout(LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
    public class LogFont
    {
        public int Height;
        public int Width;
        public int Escapement;
        public int Orientation;
        public LogFontWeight Weight;
        public byte Italic;
        public byte Underline;
        public byte StrikeOut;
        public LogFontCharSet CharSet;
        public LogFontPrecision OutPrecision;
        public LogFontClipPrecision ClipPrecision;
        public LogFontQuality Quality;
        public LogFontPitchAndFamily PitchAndFamily;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string FaceName;
    }
}

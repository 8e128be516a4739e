/*
 * LOGFONT values that SmartDraw and SmartProgressBar put into their native fonts.
 */
namespace CalnoRix
{
    internal enum FontCharSet { DEFAULT_CHARSET = 1 }

    internal enum FontWeight { FW_NORMAL = 400, FW_BOLD = 700 }
}

/*
 * Key groups and text alignments of SmartKeyPad's key bindings and key labels.
 */
namespace CalnoRix
{
    public partial class SmartKeyPad
    {
        private enum KeyGroup { Common, English, Korean }

        private enum TextHAlign { Left, Center, Right }

        private enum TextVAlign { Top, Middle, Bottom }
    }
}

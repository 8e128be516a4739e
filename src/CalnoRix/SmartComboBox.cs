/*
 * Named by SmartForm and SmartInnerForm among the Smart control types they compare against.
 */
namespace CalnoRix
{
    public class SmartComboBox : System.Windows.Forms.ComboBox
    {
    }
}

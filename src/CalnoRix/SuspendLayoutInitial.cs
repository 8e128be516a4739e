/*
 * Implemented by every Smart control: SmartForm and SmartInnerForm read InitVisible to decide which
 * controls stay shown while a page is hidden.
 */
namespace CalnoRix
{
    public interface SuspendLayoutInitial
    {
        bool InitVisible { get; }
    }
}

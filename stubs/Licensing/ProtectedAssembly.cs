/*
 * Stand-in for the runtime of the tool that hid CalnoRix's own strings. The hidden strings are not
 * decoded here and are not to be: every call returns string.Empty, so a job that needs one fails.
 */
namespace Licensing
{
    internal static class ProtectedAssembly
    {
        internal static string DecodeString(int id)
        {
            return string.Empty;
        }
    }
}

/*
 * Mutable state shared with handlers; setting bEnd ends the loop.
 */
namespace CalnoRix
{
    public class ThreadArgs
    {
        public bool bEnd;
        public int iProgressPercentage;
        public ulong dwCallCount;
    }
}

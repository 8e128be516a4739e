/*
 * The values WaitForSingleObject returns: WAIT_OBJECT_0, WAIT_ABANDONED_0, WAIT_TIMEOUT, WAIT_FAILED.
 */
namespace DeviceMonitoring
{
	internal partial class DeviceNotifier
	{
		private enum WaitResult
		{
			Object0 = 0,
			Abandoned = 0x80,
			Timeout = 0x102,
			Failed = -1,
		}
	}
}

/*
 * Byte notification kinds, implicitly Push 0 through SystemReward 3.
 */
namespace Epic.DataCommon.Types
{
	public enum NotificationType : byte
	{
		Push = 0,
		Message,
		Gift,
		SystemReward
	}
}

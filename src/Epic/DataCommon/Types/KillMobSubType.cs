/*
 * Byte kill-count variants, numbered implicitly so that Count1 is 0 and Count5 is 4.
 */
namespace Epic.DataCommon.Types
{
	public enum KillMobSubType : byte
	{
		Count1 = 0,
		Count2,
		Count3,
		Count4,
		Count5
	}
}

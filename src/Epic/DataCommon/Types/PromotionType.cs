/*
 * Byte kind of promotion, with None at 255 rather than at 0.
 */
namespace Epic.DataCommon.Types
{
	public enum PromotionType : byte
	{
		Daily = 0,
		OneTime = 1,
		Gift = 2,
		None = 255
	}
}

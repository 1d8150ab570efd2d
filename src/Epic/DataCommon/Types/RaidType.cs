/*
 * Byte raid kind: Nazgul is 0 and Dragon is 1.
 */
namespace Epic.DataCommon.Types
{
	public enum RaidType : byte
	{
		Nazgul = 0,
		Dragon = 1
	}
}

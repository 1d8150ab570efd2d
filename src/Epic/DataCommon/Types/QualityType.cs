/*
 * Byte item quality grades, Normal 0 through Dungeon 4.
 */
namespace Epic.DataCommon.Types
{
	public enum QualityType : byte
	{
		Normal = 0,
		Crystal,
		Exclusive,
		Legendary,
		Dungeon
	}
}

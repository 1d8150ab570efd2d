/*
 * Byte regions 0 to 4, with special areas at 253 to 255.
 */
namespace Epic.DataCommon.Types
{
	public enum LocationType : byte
	{
		Forest = 0,
		Desert = 1,
		Swamp = 2,
		Winter = 3,
		InFuture = 4,
		Dungeon = 253,
		InfiniteTower = 254,
		Raid = 255
	}
}

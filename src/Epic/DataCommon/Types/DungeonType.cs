namespace Epic.DataCommon.Types
{
	/// <summary>
	/// The dungeons take the numbers of their locations (LocationType); Invalid is no dungeon.
	/// </summary>
	public enum DungeonType : byte
	{
		Invalid = 0,
		Desert = 1,
		Swamp = 2
	}
}

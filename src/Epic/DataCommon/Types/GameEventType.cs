namespace Epic.DataCommon.Types
{
	/// <summary>
	/// Sent and stored as a byte. The events take the numbers of their JobSubType.
	/// </summary>
	public enum GameEventType : byte
	{
		Dragon = 1,
		Mob = 2,
		Nazgul = 3,
		Tower = 4,
		RaidBoss = 5,
		DarkTower = 6
	}
}

namespace Epic.DataCommon.Types
{
	public enum LevelProgressType 
	{
		/// <summary>
		/// No level, such as the place of an NPC.
		/// </summary>
		InvalidProgress = -1000,
		DungeonSwamp = -101,
		DungeonDesert = -100,
		Dragon = -6,
		BrokenCastle = -5,
		Guild = -4,
		Tower = -3,
		Castle = -2,
		Home = -1,
		/// <summary>
		/// Regular levels count up from 0 (Forest1) to 28 (Winter5), and InFuture is 29. Special
		/// places are negative.
		/// </summary>
		Forest1 = 0,
		Forest2,
		Forest3,
		Forest4,
		Forest5,
		Forest6,
		Forest7,
		Desert1,
		Desert2,
		Desert3,
		Desert4,
		Desert5,
		Desert6,
		Desert7,
		Desert8,
		Swamp1,
		Swamp2,
		Swamp3,
		Swamp4,
		Swamp5,
		Swamp6,
		Swamp7,
		Swamp8,
		Swamp9,
		Winter1,
		Winter2,
		Winter3,
		Winter4,
		Winter5,
		InFuture,
		/// <summary>
		/// The end of the regular levels.
		/// </summary>
		Max = InFuture
	}
}

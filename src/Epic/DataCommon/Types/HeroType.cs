namespace Epic.DataCommon.Types
{
	public enum HeroType : byte
	{
		AxeMan = 0,
		SwordsMan = 1,
		Archer = 2,
		Mage = 3,
		Pandaren = 5,
		Duelist = 6,
		Engineer = 7,
		WhiteMage = 8,
		Druid = 9,
		/// <summary>
		/// Any takes 4, so the hero values run 0 to 3, then 5 to 9.
		/// </summary>
		Any = 4
	}
}

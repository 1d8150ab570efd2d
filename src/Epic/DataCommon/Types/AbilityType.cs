namespace Epic.DataCommon.Types
{
	/// <summary>
	/// The kinds of hero abilities, in the order they are unlocked; the order sets their prices.
	/// </summary>
	public enum AbilityType : byte
	{
		Directional = 0,
		Escape = 1,
		Buff = 2,
		/// <summary>
		/// No ability: what a buddy picks when none suits the fight.
		/// </summary>
		None = 255
	}
}

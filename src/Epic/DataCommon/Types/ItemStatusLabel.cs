namespace Epic.DataCommon.Types
{
	/// <summary>
	/// Labels a shop item shows; an item may have both.
	/// </summary>
	[System.Flags]
	public enum ItemStatusLabel : byte
	{
		Recommended = 1,
		Sale = 2
	}
}

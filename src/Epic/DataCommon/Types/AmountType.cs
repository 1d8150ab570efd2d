namespace Epic.DataCommon.Types
{
	/// <summary>
	/// The three amounts of Funds, in its order.
	/// </summary>
	public enum AmountType : byte
	{
		Gold = 0,
		Crystal = 1,
		Teeth = 2
	}
}

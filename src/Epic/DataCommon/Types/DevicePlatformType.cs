namespace Epic.DataCommon.Types
{
	/// <summary>
	/// None (0) is an offer or device for no platform in particular.
	/// </summary>
	public enum DevicePlatformType : byte
	{
		None = 0,
		Ios = 1,
		Android = 2,
		WP8 = 3,
		Unity = 4
	}
}

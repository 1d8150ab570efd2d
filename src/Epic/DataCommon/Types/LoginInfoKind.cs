/*
 * Byte kind of login credentials, 0 to 2, with Guest at 0.
 */
namespace Epic.DataCommon.Types
{
	public enum LoginInfoKind : byte
	{
		Guest = 0,
		Facebook = 1,
		GamevilLive = 2,
	}
}

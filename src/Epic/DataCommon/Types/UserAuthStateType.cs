/*
 * Byte result of authenticating a user: Normal, NewUser or NewDevice, 0 to 2.
 */
namespace Epic.DataCommon.Types
{
	public enum UserAuthStateType : byte
	{
		Normal = 0,
		NewUser,
		NewDevice
	}
}

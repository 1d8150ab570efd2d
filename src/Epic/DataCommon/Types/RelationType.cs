/*
 * Byte relation between users, None 0 through Removed 4.
 */
namespace Epic.DataCommon.Types
{
	public enum RelationType : byte
	{
		None = 0,
		Friend = 1,
		FbFriend = 2,
		Block = 3,
		Removed = 4
	}
}

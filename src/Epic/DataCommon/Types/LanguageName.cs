/*
 * Byte language identifiers with sparse explicit values, so most byte values have no name here.
 */
namespace Epic.DataCommon.Types
{
	public enum LanguageName : byte
	{
		German = 22,
		English = 25,
		Spanish = 27,
		French = 34,
		Japanese = 56,
		Korean = 64,
		Portuguese = 93,
		Russian = 98,
		Ukrainian = 131,
		Chinese = 141,
		Traditional_Chinese = 144
	}
}

/*
 * Byte category of a message: News, Messages or Events, 0 to 2.
 */
namespace Epic.DataCommon.Types
{
	public enum MessageType : byte
	{
		News = 0,
		Messages = 1,
		Events = 2
	}
}

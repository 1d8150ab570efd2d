/*
 * Int platform or channel of a purchase, with values 0 to 4.
 */
namespace Epic.DataCommon.Types
{
	public enum PurchaseSystemType
	{
		IOs = 0,
		Android = 1,
		GamevilFree = 2,
		Free = 3,
		WindowsPhone = 4
	}
}

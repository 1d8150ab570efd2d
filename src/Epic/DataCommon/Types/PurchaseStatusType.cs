/*
 * Byte stages of a purchase, StartBilling 0 through Rewarded 3.
 */
namespace Epic.DataCommon.Types
{
	public enum PurchaseStatusType : byte
	{
		StartBilling = 0,
		FailedBilling,
		FinishBilling,
		Rewarded
	}
}

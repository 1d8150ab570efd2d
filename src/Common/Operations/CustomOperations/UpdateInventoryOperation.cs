using Common.Operations.RequestAndResponse;

namespace Common.Operations.CustomOperations
{
    /// <summary>
    /// Binds the inventory update request and response to their operation and failure codes.
    /// </summary>
    public class UpdateInventoryOperation : CustomBaseOperation<UpdateInventoryRequest, UpdateInventoryResponse>
    {
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.UpdateInventory; }
        }

        protected override CustomErrorCode ErrorCodeType
        {
            get { return CustomErrorCode.UpdateInventoryFailed; }
        }
    }
}

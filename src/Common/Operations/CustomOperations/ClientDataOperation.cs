/*
 * Defines two operations that share ClientDataRequest, ClientDataResponse and the ClientDataFailed
 * error code, and differ only in their operation code, GetClientData or UpdateClientData.
 */
using Common.Operations.CustomOperations;
using Common.Operations.RequestAndResponse; 

namespace Common.Operations.CustomOperations
{
    public class GetClientDataOperation : CustomBaseOperation<ClientDataRequest, ClientDataResponse>
    {
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.GetClientData; }
        }

        protected override CustomErrorCode ErrorCodeType
        {
            get { return CustomErrorCode.ClientDataFailed; }
        }
    }

    public class UpdateClientDataOperation : CustomBaseOperation<ClientDataRequest, ClientDataResponse>
    {
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.UpdateClientData; }
        }

        protected override CustomErrorCode ErrorCodeType
        {
            // Same error code as GetClientDataOperation, so the error code alone does not show
            // which of the two failed.
            get { return CustomErrorCode.ClientDataFailed; }
        }
    }
}

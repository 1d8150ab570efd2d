using Common.Operations.RequestAndResponse;

namespace Common.Operations.CustomOperations
{
    /// <summary>
    /// Sends client logs; the operation code is UploadClientLog, singular, unlike the class name.
    /// </summary>
    public class UploadClientLogsOperation : CustomBaseOperation<UploadClientLogsRequest, UploadClientLogsResponse>
    {
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.UploadClientLog; }
        }

        protected override CustomErrorCode ErrorCodeType
        {
            get { return CustomErrorCode.UploadClientLogsFailed; }
        }
    }
}

/*
 * Pairs the sync-storage request and response types with the SyncStorage operation code and
 * SyncStorageFailed error code, inheriting the base post-process hook.
 */
using Common.Operations.CustomOperations;
using Common.Operations.RequestAndResponse;

namespace Common.Operations.CustomOperations
{
    public class SyncStorageOperation : CustomBaseOperation<SyncStorageRequest, SyncStorageResponse>
    {
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.SyncStorage; }
        }

        protected override CustomErrorCode ErrorCodeType
        {
            get { return CustomErrorCode.SyncStorageFailed; }
        }
    }
}

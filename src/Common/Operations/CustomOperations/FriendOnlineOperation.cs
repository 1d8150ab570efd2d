/*
 * Pairs FriendOnlineRequest with FriendOnlineResponse and supplies FriendOnlineFailed as its error
 * code; note the operation code is named OnlineFriends, not FriendOnline.
 */
using Common.Operations.RequestAndResponse;

namespace Common.Operations.CustomOperations
{
    public class FriendOnlineOperation : CustomBaseOperation<FriendOnlineRequest, FriendOnlineResponse>
    {
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.OnlineFriends; }
        }

        protected override CustomErrorCode ErrorCodeType
        {
            get { return CustomErrorCode.FriendOnlineFailed; }
        }
    }
}

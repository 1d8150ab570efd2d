using Common.Operations.RequestAndResponse;

namespace Common.Operations.CustomOperations
{
    /// <summary>
    /// The operation code keeps its spelling UpdateFBFrieds, while the error code is
    /// UpdateSocialFriendsFailed; both must stay as the catalogue declares them.
    /// </summary>
    public class UpdateSocialFriendsOperation : CustomBaseOperation<UpdateSocialFriendsRequest, UpdateSocialFriendsResponse>
    {
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.UpdateFBFrieds; }
        }

        protected override CustomErrorCode ErrorCodeType
        {
            get { return CustomErrorCode.UpdateSocialFriendsFailed; }
        }
    }
}

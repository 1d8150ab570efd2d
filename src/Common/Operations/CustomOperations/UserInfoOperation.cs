using Common.Operations.RequestAndResponse;

namespace Common.Operations.CustomOperations
{
    /// <summary>
    /// Binds the user-info request and response to their operation and failure codes.
    /// </summary>
    public class UserInfoOperation : CustomBaseOperation<UserInfoRequest, UserInfoResponse>
    {
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.UserInfo; }
        }

        protected override CustomErrorCode ErrorCodeType
        {
            get { return CustomErrorCode.UserInfoFailed; }
        }
    }
}

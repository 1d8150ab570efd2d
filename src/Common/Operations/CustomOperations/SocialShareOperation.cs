using Common.Operations.RequestAndResponse;

namespace Common.Operations.CustomOperations
{
    /// <summary>
    /// Binds the social-share request and response to their operation and failure codes.
    /// </summary>
    public class SocialShareOperation : CustomBaseOperation<SocialShareRequest, SocialShareResponse>
    {
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.SocialShare; }
        }

        protected override CustomErrorCode ErrorCodeType
        {
            get { return CustomErrorCode.SocialShareFailed; }
        }
    }
}

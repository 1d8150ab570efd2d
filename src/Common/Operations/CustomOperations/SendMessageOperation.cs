/*
 * Pairs the send-message request and response types with the SendMessage operation code and
 * SendMessageFailed error code, inheriting the base post-process hook.
 */
using Common.Operations.CustomOperations;
using Common.Operations.RequestAndResponse;

namespace Common.Operations.CustomOperations
{
    public class SendMessageOperation : CustomBaseOperation<SendMessageRequest, SendMessageResponse>
    {
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.SendMessage; }
        }

        protected override CustomErrorCode ErrorCodeType
        {
            get { return CustomErrorCode.SendMessageFailed; }
        }
    }
}

/*
 * Pairs the talk-NPC request and response types with the TalkNpc operation code and TalkNpcFailed
 * error code, inheriting the base post-process hook.
 */
using Common.Operations.CustomOperations;
using Common.Operations.RequestAndResponse;

namespace Common.Operations.CustomOperations
{
    public class TalkNpcOperation : CustomBaseOperation<TalkNpcRequest, TalkNpcResponse>
    {
        protected override CustomOperationCode CodeType
        {
            get { return  CustomOperationCode.TalkNpc; }
        }

        protected override CustomErrorCode ErrorCodeType
        {
            get { return CustomErrorCode.TalkNpcFailed; }
        }
    }
}

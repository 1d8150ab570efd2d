/*
 * Pairs the cheat request and response types with the Cheat operation code and CheatFailed error
 * code, inheriting the base post-process hook.
 */
using Common.Operations.CustomOperations;
using Common.Operations.RequestAndResponse;

namespace Common.Operations.CustomOperations
{
    public class CheatOperation : CustomBaseOperation<CheatRequest, CheatResponse>
    {
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.Cheat; }
        }

        protected override CustomErrorCode ErrorCodeType
        {
            get { return CustomErrorCode.CheatFailed; }
        }
    }
}

/*
 * Pairs the game-event-info-list request and response types with the GameEventInfoList operation
 * code and GameEventInfoListFailed error code, inheriting the base post-process hook.
 */
using Common.Operations.CustomOperations;
using Common.Operations.RequestAndResponse;

namespace Common.Operations.CustomOperations
{
    public class GameEventInfoListOperation : CustomBaseOperation<GameEventInfoListRequest, GameEventInfoListResponse>
    {
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.GameEventInfoList; }
        }

        protected override CustomErrorCode ErrorCodeType
        {
            get { return CustomErrorCode.GameEventInfoListFailed; }
        }
    }
}

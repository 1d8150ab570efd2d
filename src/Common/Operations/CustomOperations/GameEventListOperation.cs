/*
 * Pairs the game-event-list request and response types with the GameEventList operation code and
 * GameEventListFailed error code, inheriting the base post-process hook.
 */
using Common.Operations.CustomOperations;
using Common.Operations.RequestAndResponse;

namespace Common.Operations.CustomOperations
{
    public class GameEventListOperation : CustomBaseOperation<GameEventListRequest, GameEventListResponse>
    {
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.GameEventList; }
        }

        protected override CustomErrorCode ErrorCodeType
        {
            get { return CustomErrorCode.GameEventListFailed; }
        }
    }
}

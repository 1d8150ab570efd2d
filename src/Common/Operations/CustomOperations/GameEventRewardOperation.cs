/*
 * Pairs the game-event-reward request and response types with the GameEventReward operation code
 * and GameEventRewardFailed error code, inheriting the base post-process hook.
 */
using Common.Operations.CustomOperations;
using Common.Operations.RequestAndResponse;

namespace Common.Operations.CustomOperations
{
    public class GameEventRewardOperation : CustomBaseOperation<GameEventRewardRequest, GameEventRewardResponse>
    {
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.GameEventReward; }
        }

        protected override CustomErrorCode ErrorCodeType
        {
            get { return CustomErrorCode.GameEventRewardFailed; }
        }
    }
}

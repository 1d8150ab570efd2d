/*
 * Pairs the finish-the-dungeon request and response types with the FinishTheDungeon operation code
 * and FinishTheDungeonFailed error code, and overrides IsEncrypted to return true.
 */
using Common.Operations.CustomOperations;
using Common.Operations.RequestAndResponse;

namespace Common.Operations.CustomOperations
{
    public class FinishTheDungeonOperation : CustomBaseOperation<FinishTheDungeonRequest, FinishTheDungeonResponse>
    {
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.FinishTheDungeon; }
        }

        protected override CustomErrorCode ErrorCodeType
        {
            get { return CustomErrorCode.FinishTheDungeonFailed; }
        }

        protected override bool IsEncrypted { get { return true; } }
    }
}

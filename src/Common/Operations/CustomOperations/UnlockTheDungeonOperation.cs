using Common.Operations.RequestAndResponse;

namespace Common.Operations.CustomOperations
{
    /// <summary>
    /// Pairs the dungeon-unlock request and response with their operation code and the error code
    /// reported when it fails.
    /// </summary>
    public class UnlockTheDungeonOperation : CustomBaseOperation<UnlockTheDungeonRequest, UnlockTheDungeonResponse>
    {
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.UnlockTheDungeon; }
        }

        protected override CustomErrorCode ErrorCodeType
        {
            get { return CustomErrorCode.UnlockTheDungeonFailed; }
        }
    }
}

/*
 * Binds MagicBoxRequest and MagicBoxResponse to the MagicBox operation code and MagicBoxFailed
 * error code; these two overrides are the class's only members, and each returns a fixed constant,
 * so an instance carries no state of its own.
 */
using Common.Operations.RequestAndResponse;

namespace Common.Operations.CustomOperations
{
    public class MagicBoxOperation : CustomBaseOperation<MagicBoxRequest, MagicBoxResponse>
    {
        #region implemented abstract members of CustomBaseOperation

        protected override CustomOperationCode CodeType
        {
            get
            {
                return CustomOperationCode.MagicBox;
            }
        }

        protected override CustomErrorCode ErrorCodeType
        {
            get
            {
                return CustomErrorCode.MagicBoxFailed;
            }
        }

        #endregion
    }
}

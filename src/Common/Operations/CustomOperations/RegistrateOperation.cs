/*
 * Pairs the Registrate request and response types with the Registrate operation code and
 * RegistrateFailed error code, inheriting the base post-process hook.
 */
using Common.Operations.CustomOperations;
using Common.Operations.RequestAndResponse;

namespace Common.Operations.CustomOperations
{
    public class RegistrateOperation : CustomBaseOperation<RegistrateRequest, RegistrateResponse>
    {
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.Registrate; }
        }

        protected override CustomErrorCode ErrorCodeType
        {
            get { return CustomErrorCode.RegistrateFailed; }
        }
    }
}

/*
 * Binds FyberTransactionRequest and FyberTransactionResponce to the FyberTransaction operation
 * code and FyberTransactionFailed error code, as an operation separate from FyberOperation with
 * its own codes.
 */
using Common.Operations.RequestAndResponse;

namespace Common.Operations.CustomOperations
{
    public class FyberTransactionOperation : CustomBaseOperation<FyberTransactionRequest, FyberTransactionResponce>
    {
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.FyberTransaction; }
        }

        protected override CustomErrorCode ErrorCodeType
        {
            get { return CustomErrorCode.FyberTransactionFailed; }
        }
    }
}

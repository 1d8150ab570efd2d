/*
 * Request that adds no fields to BaseRequest.
 */
using Obravel.ClientServerAPI.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class FyberTransactionRequest : BaseRequest
    {
        public FyberTransactionRequest() {}
    }
}

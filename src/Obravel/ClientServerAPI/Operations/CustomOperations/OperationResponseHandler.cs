/*
 * Reply callbacks: one takes raw parameters keyed by byte, the other a typed response.
 */
namespace Obravel.ClientServerAPI.Operations.CustomOperations {
    using System.Collections.Generic;

    public delegate void OperationResponseHandler(Dictionary<byte, object> parameters);

    public delegate void OperationResponseHandler<in TR>(TR response);
}

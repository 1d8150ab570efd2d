/*
 * Raw server reply routed to the matching BaseOperation. OperationCode must equal the operation's
 * Code, and ReturnCode 0 means success; any other value sends Parameters down the failure path
 * with that code.
 */
namespace Obravel.ClientServerAPI.Operations.CustomOperations {
    using System.Collections.Generic;

    using Utils.Extentions;

    public class CustomOperationResponse
    {
        public CustomOperationResponse(byte operationCode, short returnCode, Dictionary<byte, object> parameters)
        {
            OperationCode = operationCode;
            ReturnCode = returnCode;
            Parameters = parameters;
        }

        public byte OperationCode { get; set; }
        public short ReturnCode { get; set; }
        public Dictionary<byte, object> Parameters { get; set; }

        /// <summary>
        /// Parameters are printed through the nested ToDebugString format.
        /// </summary>
        public override string ToString()
        {
            return string.Format("[OperationCode={0}, ReturnCode={1}, Parameters={2}]",
                                   OperationCode,
                                   ReturnCode,
                                   Parameters.ToDebugString());
        }
    }
}

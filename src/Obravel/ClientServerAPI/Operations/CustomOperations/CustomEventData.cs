/*
 * Server event as it reaches BaseOperation.OnEvent: an operation code matched against
 * BaseOperation.Code, plus a byte-keyed parameter dictionary that the operation maps into its
 * typed objects.
 */
namespace Obravel.ClientServerAPI.Operations.CustomOperations {
    using System.Collections.Generic;

    using Utils.Extentions;

    public class CustomEventData
    {
        public CustomEventData(byte code, Dictionary<byte, object> parameters)
        {
            Code = code;
            Parameters = parameters;
        }

        public byte Code { get; set; }
        public Dictionary<byte, object> Parameters { get; set; }

        public override string ToString()
        {
            return string.Format("[Code={0}, Parameters={1}]",
                                   Code,
                                   Parameters.ToDebugString());
        }
    }
}

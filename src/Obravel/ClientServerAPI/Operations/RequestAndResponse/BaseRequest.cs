/*
 * Request base whose DataMember properties are flattened into a byte-keyed dictionary for sending;
 * ToString prints that dictionary with the type name.
 */
namespace Obravel.ClientServerAPI.Operations.RequestAndResponse {
    using System.Collections.Generic;

    using Utils.Extentions;

    public abstract class BaseRequest
    {
        protected BaseRequest()
        {
        }

        public Dictionary<byte, object> ToDictionary()
        {
            return ServerOperationMapper.ToDictionary(this);
        }

        public override string ToString()
        {
            return ToDictionary().ToDebugString(string.Format("{0} - ", GetType().Name));
        }
    }
}

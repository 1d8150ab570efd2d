/*
 * Response base filled from a server parameter dictionary by ServerOperationMapper. The protected
 * constructor throws if a non-optional code is absent, and subclasses need a public constructor
 * passing the dictionary through for BaseOperation to create them.
 */
namespace Obravel.ClientServerAPI.Operations.RequestAndResponse {
    using System.Collections.Generic;

    using Utils.Extentions;

    public abstract class BaseResponse
    {
        protected BaseResponse()
        {
        }

        protected BaseResponse(Dictionary<byte, object> dictionary)
        {
            ServerOperationMapper.SetObjectFromDictionary(dictionary, this);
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

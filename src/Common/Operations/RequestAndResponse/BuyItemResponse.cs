using System;
using System.Collections.Generic;
using Obravel.ClientServerAPI.Operations;
using Obravel.ClientServerAPI.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    /// <summary>
    /// Nullable fields removed, because there is a bug with nullable fields serialisation,
    /// reported to ExitGames
    /// </summary>
    public class BuyItemResponse : BaseResponse
    {
        /// <summary>
        /// Left empty for deserialisation, which fills properties by their codes.
        /// </summary>
        public BuyItemResponse()
        {
        }

        public BuyItemResponse(Dictionary<byte, object> dictionary) : base(dictionary)
        {
        }

        /// <summary>
        /// Used when building the reply; the list is stored as given, not copied.
        /// </summary>
        public BuyItemResponse(List<Dictionary<byte, object>> items)
        {
            Items = items;
        }

        /// <summary>
        /// Item is required, so a reply built by the parameterless constructor has no Items to
        /// send.
        /// </summary>
        [DataMember(Code = (byte) ParameterCode.Item, IsOptional = false)]
        public List<Dictionary<byte, object>> Items { get; set; }
    }
}

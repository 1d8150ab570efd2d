/*
 * Returns the result of a resource purchase as three optional lists of byte-keyed dictionaries:
 * items, heroes and inventory. It is built from those lists on the sending side, or from a
 * received dictionary that is handed to BaseResponse.
 */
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
    public class BuyResourcesResponse : BaseResponse
    {
        public BuyResourcesResponse()
        {
        }

        public BuyResourcesResponse(Dictionary<byte, object> dictionary) : base(dictionary)
        {
        }

        /// <summary>
        /// Keeps the three list references as passed, null included.
        /// </summary>
        public BuyResourcesResponse(List<Dictionary<byte, object>> items, List<Dictionary<byte, object>> heroes,List<Dictionary<byte, object>> inventory)
        {
            Items = items;
            Heroes = heroes;
            Inventory = inventory;
        }

        /// <summary>
        /// Items has a private setter, unlike Heroes and Inventory, so within this class only the
        /// constructors assign it.
        /// </summary>
        [DataMember(Code = (byte) ParameterCode.Item, IsOptional = true)]
        public List<Dictionary<byte, object>> Items { get; private set; }

        [DataMember(Code = (byte) ParameterCode.Hero, IsOptional = true)]
        public List<Dictionary<byte, object>> Heroes { get; set; }

        [DataMember(Code = (byte)ParameterCode.InventoryItem, IsOptional = true)]
        public List<Dictionary<byte, object>> Inventory { get; set; }
    }
}

/*
 * Reply to a hero switch that carries the heroes and inventory lists as byte-keyed dictionaries,
 * both marked non-optional. It is built from those lists on the sending side, or from a received
 * dictionary passed to BaseResponse.
 */
using System.Collections.Generic;
using Obravel.ClientServerAPI.Operations;
using Obravel.ClientServerAPI.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    /// <summary>
    /// Nullable fields removed, because there is a bug with nullable fields serialisation,
    /// reported to ExitGames
    /// </summary> 
    public class ChangeHeroResponse : BaseResponse
    {
        public ChangeHeroResponse()
        {
        }

        public ChangeHeroResponse(Dictionary<byte, object> dictionary)
            : base(dictionary)
        {
        }

        /// <summary>
        /// Both setters are private, so within this class only this constructor assigns the lists;
        /// the parameterless one leaves them null.
        /// </summary>
        public ChangeHeroResponse(List<Dictionary<byte, object>> heroes, List<Dictionary<byte, object>> inventory)
        {
            Heroes = heroes;
            Inventory = inventory;
        }

        [DataMember(Code = (byte)ParameterCode.Hero, IsOptional = false)]
        public List<Dictionary<byte, object>> Heroes { get; private set; }

        [DataMember(Code = (byte)ParameterCode.InventoryItem, IsOptional = false)]
        public List<Dictionary<byte, object>> Inventory { get; private set; }
    }
}

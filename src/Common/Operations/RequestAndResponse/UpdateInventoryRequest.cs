/*
 * Sends an inventory as an array of Photon Hashtables together with a hero type byte. Both are
 * required and have private setters, so only the two-argument constructor fills them.
 */
using ExitGames.Client.Photon;
using Obravel.ClientServerAPI.Operations;
using Obravel.ClientServerAPI.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class UpdateInventoryRequest : BaseRequest
    {
        public UpdateInventoryRequest() {}

        public UpdateInventoryRequest(Hashtable[] inventory, byte heroType)
        {
            Inventory = inventory;
            HeroType = heroType;
        }

        /// <summary>
        /// Uses code 179, the code the responses use for their inventory lists, but here as a
        /// Hashtable array.
        /// </summary>
        [DataMember(Code = (byte)179, IsOptional = false)]
        public Hashtable[] Inventory { get; private set; }

        /// <summary>
        ///     id from table HeroType
        /// </summary>
        [DataMember(Code = (byte)188, IsOptional = false)]
        public byte HeroType { get; private set; }
    }
}

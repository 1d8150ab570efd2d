/*
 * Sends an array of base items under required code 175. Each item is a Hashtable from
 * ExitGames.Client.Photon rather than a byte-keyed dictionary.
 */
using ExitGames.Client.Photon;
using Obravel.ClientServerAPI.Operations;
using Obravel.ClientServerAPI.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class UpdateBaseItemsRequest : BaseRequest
    {
        public UpdateBaseItemsRequest() {}

        public UpdateBaseItemsRequest(Hashtable[] baseItems)
        {
            BaseItems = baseItems;
        }



        /// <summary>
        /// The setter is private, so the array can only be supplied through the constructor.
        /// </summary>
        [DataMember(Code = (byte)175, IsOptional = false)]
        public Hashtable[] BaseItems { get; private set; }
    }
}

/*
 * Names the NPC by a required byte under code 155, so only values from 0 to 255 fit.
 */
using Obravel.ClientServerAPI.Operations;
using Obravel.ClientServerAPI.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class TalkNpcRequest : BaseRequest
    {
        public TalkNpcRequest() {}

        public TalkNpcRequest(byte npc)
        {
            Npc = npc;
        }



        [DataMember(Code = (byte)155, IsOptional = false)]
        public byte Npc { get; set; }
    }
}

/*
 * Request naming a magic box type by a required int id under code 184. Any int, including a
 * negative one, is accepted here.
 */
using Obravel.ClientServerAPI.Operations;
using Obravel.ClientServerAPI.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class MagicBoxRequest : BaseRequest
    {
        public MagicBoxRequest() {}

        public MagicBoxRequest(int typeId)
        {
            TypeId = typeId;
        }

        [DataMember(Code = (byte)184, IsOptional = false)]
        public int TypeId { get; set; }
    }
}

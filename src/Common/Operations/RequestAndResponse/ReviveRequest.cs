/*
 * Revive request carrying one required byte, ReviveNumber, under code 160, so its value ranges
 * from 0 to 255.
 */
using Obravel.ClientServerAPI.Operations;
using Obravel.ClientServerAPI.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class ReviveRequest : BaseRequest
    {
        public ReviveRequest() {}

        public ReviveRequest(byte reviveNumber)
        {
            ReviveNumber = reviveNumber;
        }



        [DataMember(Code = (byte)160, IsOptional = false)]
        public byte ReviveNumber { get; set; }
    }
}

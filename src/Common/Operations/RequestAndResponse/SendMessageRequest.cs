/*
 * Sends a text message to a target id. The id uses code 225, which HeroProfileRequest uses for
 * UserId, and the text uses code 157.
 */
using Obravel.ClientServerAPI.Operations;
using Obravel.ClientServerAPI.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class SendMessageRequest : BaseRequest
    {
        public SendMessageRequest() {}

        public SendMessageRequest(long id, string message)
        {
            Id = id;
            Message = message;
        }



        [DataMember(Code = (byte)225, IsOptional = false)]
        public long Id { get; set; }

        [DataMember(Code = (byte)157, IsOptional = false)]
        public string Message { get; set; }
    }
}

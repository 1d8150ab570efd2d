/*
 * Response mirroring RegistrateRequest's five string fields under the same codes. It has only a
 * parameterless constructor, so values are set through the public setters.
 */
using Obravel.ClientServerAPI.Operations;
using Obravel.ClientServerAPI.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class RegistrateResponse : BaseResponse
    {
        public RegistrateResponse() { }

        [DataMember(Code = (byte)224, IsOptional = true)]
        public string ApplicationId { get; set; }

        [DataMember(Code = (byte)220, IsOptional = true)]
        public string ApplicationVersion { get; set; }

        [DataMember(Code = (byte)221, IsOptional = true)]
        public string Secret { get; set; }

        /// <summary>
        /// Name and Token are the two required fields, as in the request.
        /// </summary>
        [DataMember(Code = (byte)195, IsOptional = false)]
        public string Name { get; set; }

        [DataMember(Code = (byte)194, IsOptional = false)]
        public string Token { get; set; }
    }
}

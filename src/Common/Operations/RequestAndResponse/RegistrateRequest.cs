/*
 * Registration request with a required name and token and optional application id, version and
 * secret strings.
 */
using Obravel.ClientServerAPI.Operations;
using Obravel.ClientServerAPI.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class RegistrateRequest : BaseRequest
    {
        public RegistrateRequest() {}

        /// <summary>
        /// Takes the strings in the order id, version, secret, name, token. It assigns them without
        /// validation, so a null or empty name passes through unchanged.
        /// </summary>
        public RegistrateRequest(string applicationId, string applicationVersion, string secret, string name, string token)
        {
            ApplicationId = applicationId;
            ApplicationVersion = applicationVersion;
            Secret = secret;
            Name = name;
            Token = token;
        }


        /// <summary>
        /// Codes 224, 220, 221, 195 and 194 match RegistrateResponse field for field.
        /// </summary>
        [DataMember(Code = (byte)224, IsOptional = true)]
        public string ApplicationId { get; set; }

        [DataMember(Code = (byte)220, IsOptional = true)]
        public string ApplicationVersion { get; set; }

        [DataMember(Code = (byte)221, IsOptional = true)]
        public string Secret { get; set; }

        [DataMember(Code = (byte)195, IsOptional = false)]
        public string Name { get; set; }

        [DataMember(Code = (byte)194, IsOptional = false)]
        public string Token { get; set; }
    }
}

/*
 * Opens a session. AuthParams is a required string sent under the AddParameters code, while Force
 * and AppVersion are optional; nothing here parses or checks the auth string.
 */
using Obravel.ClientServerAPI.Operations;
using Obravel.ClientServerAPI.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class ConnectRequest : BaseRequest
    {
        public ConnectRequest()
        {
        }

        public ConnectRequest(string authParams, bool force, string appVersion)
        {
            AuthParams = authParams;
            Force = force;
            AppVersion = appVersion;
        }

        [DataMember(Code = (byte)ParameterCode.AddParameters, IsOptional = false)]
        public string AuthParams { get; set; }

        /// <summary>
        /// Force stays false when the parameterless constructor is used.
        /// </summary>
        [DataMember(Code = (byte)ParameterCode.Force, IsOptional = true)]
        public bool Force { get; set; }

        [DataMember(Code = (byte)ParameterCode.ApplicationVersion, IsOptional = true)]
        public string AppVersion { get; set; }
    }
}

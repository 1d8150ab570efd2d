/*
 * Holds what a client sends to authenticate: application id and version, a secret, current hero
 * level, user id, client time and authentication parameters, plus storage version, version hash,
 * authentication type and authentication data. Every member is marked optional.
 */
using System;

using Obravel.ClientServerAPI.Operations.RequestAndResponse;

using DataMember = Obravel.ClientServerAPI.Operations.DataMemberAttribute;

namespace Common.Operations.RequestAndResponse
{
    public class AuthenticateRequest : BaseRequest
    {
        public AuthenticateRequest()
        { }

        /// <summary>
        /// Fills seven of the eleven members; StorageVersion, VersionHash, ClientAuthenticationType
        /// and ClientAuthenticationData keep their defaults, 0 or null, unless set afterwards
        /// through their public setters. The authParams argument lands in
        /// ClientAuthenticationParams.
        /// </summary>
        public AuthenticateRequest(string applicationId, string applicationVersion, string secret, byte currentHeroLevel,
            string userId, string authParams, int clientTime)
        {
            ApplicationId = applicationId;
            ApplicationVersion = applicationVersion;
            Secret = secret;
            CurrentHeroLevel = currentHeroLevel;
            
            UserId = userId;
            ClientAuthenticationParams = authParams;
            ClientTime = clientTime;
        }

        [DataMember(Code = (byte)224, IsOptional = true)]
        public string ApplicationId { get; set; }

        [DataMember(Code = (byte)220, IsOptional = true)]
        public string ApplicationVersion { get; set; }

        /// <summary>
        /// AuthenticateResponse uses the same codes, 221 for Secret and 95 for ClientTime, so these
        /// keys mean the same field in both classes.
        /// </summary>
        [DataMember(Code = (byte)221, IsOptional = true)]
        public string Secret { get; set; }

        /// <summary>
        /// A plain byte rather than byte?, so it can never be absent: an unset value reads as 0.
        /// </summary>
        [DataMember(Code = (byte)182, IsOptional = true)]
        public byte CurrentHeroLevel { get; set; }
    
        [DataMember(Code = (byte)225, IsOptional = true)]
        public string UserId { get; set; }

        [DataMember(Code = (byte)95, IsOptional = true)]
        public int ClientTime { get; set; }

        [DataMember(Code = (byte)77, IsOptional = true)]
        public int StorageVersion { get; set; }

        [DataMember(Code = (byte)65, IsOptional = true)]
        public string VersionHash { get; set; }
        
        [DataMember(Code = (byte)217, IsOptional = true)]
        public byte ClientAuthenticationType { get; set; }

        [DataMember(Code = (byte)216, IsOptional = true)]
        public string ClientAuthenticationParams { get; set; }

        [DataMember(Code = (byte)214, IsOptional = true)]
        public object ClientAuthenticationData { get; set; }
    }
}

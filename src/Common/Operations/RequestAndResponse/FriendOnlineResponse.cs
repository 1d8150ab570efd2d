/*
 * Carries the ids of users reported online, either built from a list or passed on to BaseResponse
 * as a byte-keyed dictionary.
 */
using System.Collections.Generic;
using Obravel.ClientServerAPI.Operations;
using Obravel.ClientServerAPI.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class FriendOnlineResponse : BaseResponse
    {
        public FriendOnlineResponse() {}

        public FriendOnlineResponse(List<long> onlineUserIds)
        {
            Ids = onlineUserIds;
        }

        public FriendOnlineResponse(Dictionary<byte, object> dictionary) : base(dictionary) { }

        /// <summary>
        /// Required under code 175. The list constructor stores the caller's list reference as
        /// given.
        /// </summary>
        [DataMember(Code = (byte)175, IsOptional = false)]
        public List<long> Ids { get; private set; }
    }
}

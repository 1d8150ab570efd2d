/*
 * Asks to set the relation to another user. That user's long ID goes under FriendId and the
 * relation kind goes as a raw byte under FriendRelationType, both marked non-optional.
 */
using Obravel.ClientServerAPI.Operations;
using Obravel.ClientServerAPI.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class ChangeRelationRequest : BaseRequest
    {
        public ChangeRelationRequest()
        {
        }

        public ChangeRelationRequest(long userId, byte relationType)
        {
            UserId = userId;
            RelationType = relationType;
        }

        [DataMember(Code = (byte)ParameterCode.FriendId, IsOptional = false)]
        public long UserId { get; set; }

        [DataMember(Code = (byte)ParameterCode.FriendRelationType, IsOptional = false)]
        public byte RelationType { get; set; }
    }
}

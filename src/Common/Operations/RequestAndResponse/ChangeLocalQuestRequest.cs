/*
 * Reports a new status for one local quest. The quest Id is required, the Status byte is marked
 * optional, and LocalQuestStatus exposes that byte as the enum.
 */
using Common.Types;
using Epic.DataCommon.Types;
using Obravel.ClientServerAPI.Operations;
using Obravel.ClientServerAPI.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class ChangeLocalQuestRequest : BaseRequest
    {
        public ChangeLocalQuestRequest()
        {
        }

        public ChangeLocalQuestRequest(byte id, byte status)
        {
            Id = id;
            Status = status;
        }

        [DataMember(Code = (byte)ParameterCode.ID, IsOptional = false)]
        public byte Id { get; set; }

        [DataMember(Code = (byte)ParameterCode.Status, IsOptional = true)]
        public byte Status { get; set; }

        /// <summary>
        /// The cast is unchecked, so a Status left unset reads as the enum value for 0.
        /// </summary>
        public LocalQuestStatus LocalQuestStatus
        {
            get { return (LocalQuestStatus)Status; }
        }
    }
}

/*
 * Asks to complete one quest, given by its long ID under the ID parameter code and marked
 * non-optional.
 */
using Obravel.ClientServerAPI.Operations.RequestAndResponse;
using Obravel.ClientServerAPI.Operations;

namespace Common.Operations.RequestAndResponse
{
	public class CompleteQuestRequest :BaseRequest
	{
		public CompleteQuestRequest()
		{
		}

		public CompleteQuestRequest(long questId)
		{
			QuestId = questId;
		}

		[DataMember(Code = (byte)ParameterCode.ID,IsOptional = false)]
		public long QuestId { get; set; }

	}
}

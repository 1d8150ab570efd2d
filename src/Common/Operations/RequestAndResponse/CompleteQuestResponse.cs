/*
 * Reply to a quest completion with a required list of items as byte-keyed dictionaries. It is set
 * on the sending side, or rebuilt from a received dictionary handed to BaseResponse.
 */
using Obravel.ClientServerAPI.Operations;
using Obravel.ClientServerAPI.Operations.RequestAndResponse;
using System.Collections.Generic;

namespace Common.Operations.RequestAndResponse
{
	public class CompleteQuestResponse : BaseResponse
	{
		public CompleteQuestResponse ()
		{
		}

		public CompleteQuestResponse(Dictionary<byte, object> dictionary)
			: base(dictionary)
		{
		}

		public CompleteQuestResponse (List<Dictionary<byte,object>> items)
		{
			Items = items;
		}

		[DataMember(Code = (byte)ParameterCode.Item,IsOptional = false)]
		public List<Dictionary<byte,object>> Items {get;set;}
	}
}

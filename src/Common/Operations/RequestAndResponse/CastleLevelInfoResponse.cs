using System.Collections.Generic;
using Obravel.ClientServerAPI.Operations;
using Obravel.ClientServerAPI.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
	/// <summary>
	/// Nullable fields removed, because there is a bug with nullable fields serialisation,
	/// reported to ExitGames
	/// </summary>
	public class CastleLevelInfoResponse : BaseResponse 
	{
		public CastleLevelInfoResponse()
		{
		}

		public CastleLevelInfoResponse(Dictionary<byte, object> dictionary)
			: base(dictionary)
		{
		}

		/// <summary>
		/// Levels is sent under the Item code, which is required.
		/// </summary>
		public CastleLevelInfoResponse(List<Dictionary<byte, object>> levels)
		{
			Levels = levels;
		}

		/// <summary>
		/// Item is required, so Levels must be set before sending.
		/// </summary>
		[DataMember(Code = (byte)ParameterCode.Item, IsOptional = false)]
		public List<Dictionary<byte, object>> Levels { get; private set; }
	}
}

/*
 * Request for castle level info that carries no parameters at all.
 */
using Obravel.ClientServerAPI.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
	public class CastleLevelInfoRequest : BaseRequest 
	{
		public CastleLevelInfoRequest()
		{
		}
	}
}

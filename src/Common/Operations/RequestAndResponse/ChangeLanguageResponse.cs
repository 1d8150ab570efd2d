/*
 * Reply to a language change with no fields of its own; received data goes straight to
 * BaseResponse through the dictionary constructor.
 */
using System.Collections.Generic;
using Obravel.ClientServerAPI.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class ChangeLanguageResponse : BaseResponse
    {
        public ChangeLanguageResponse()
        {
        }

        public ChangeLanguageResponse(Dictionary<byte, object> dictionary)
            : base(dictionary)
        {
        }
    }
}

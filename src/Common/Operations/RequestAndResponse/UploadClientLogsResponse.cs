/*
 * Response without fields of its own. The dictionary constructor forwards the received byte-keyed
 * map to the BaseResponse constructor.
 */
using System.Collections.Generic;
using Obravel.ClientServerAPI.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class UploadClientLogsResponse : BaseResponse
    {
        public UploadClientLogsResponse() { }

        public UploadClientLogsResponse(Dictionary<byte, object> dictionary)
            : base(dictionary)
        {
        }
    }
}

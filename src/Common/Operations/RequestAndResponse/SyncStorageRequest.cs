/*
 * Sync request sending a required int version under code 0x4D, the same code SyncStorageResponse
 * uses for its Version.
 */
using Obravel.ClientServerAPI.Operations;
using Obravel.ClientServerAPI.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class SyncStorageRequest : BaseRequest
    {
        public SyncStorageRequest() {}

        public SyncStorageRequest(int version)
        {
            Version = version;
        }



        [DataMember(Code = (byte)0x4D, IsOptional = false)]
        public int Version { get; set; }
    }
}

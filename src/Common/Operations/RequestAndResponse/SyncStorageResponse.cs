/*
 * Response describing a storage sync: updated entries keyed by long, deleted ids, and a version.
 * Only Version is required.
 */
using System.Collections.Generic;
using Obravel.ClientServerAPI.Operations;
using Obravel.ClientServerAPI.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class SyncStorageResponse : BaseResponse
    {
        public SyncStorageResponse() {}

        public SyncStorageResponse(Dictionary<byte, object> dictionary) : base(dictionary){}

        /// <summary>
        /// Updated and Deleted are stored as passed, so a null for either stays null, which their
        /// optional flags allow.
        /// </summary>
        public SyncStorageResponse(Dictionary<long, object> updated, int version, List<long> deleted)
        {
            Updated = updated;
            Version = version;
            Deleted = deleted;
        }



        [DataMember(Code = (byte)0x4F, IsOptional = true)]
        public Dictionary<long, object> Updated { get; private set; }

        [DataMember(Code = (byte)0x4D, IsOptional = false)]
        public int Version { get; private set; }

        [DataMember(Code = (byte)0x4E,IsOptional = true)]
        public List<long> Deleted { get; private set; }
    }
}

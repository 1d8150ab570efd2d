/*
 * Response carrying an optional list of game event info dictionaries and an optional rewarded
 * flag.
 */
using System.Collections.Generic;
using Obravel.ClientServerAPI.Operations;
using Obravel.ClientServerAPI.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class GameEventInfoListResponse : BaseResponse
    {
        public GameEventInfoListResponse() {}

        public GameEventInfoListResponse(Dictionary<byte, object> dictionary) : base(dictionary) {}

        /// <summary>
        /// Null arguments are skipped rather than assigned. Passing null for both leaves
        /// GameEventInfoes null and Rewarded at its default false, so an isRewarded of null and one
        /// of false both end with Rewarded false.
        /// </summary>
        public GameEventInfoListResponse(List<Dictionary<byte, object>> gameEventInfos, bool? isRewarded)
        {
            if (gameEventInfos != null)
            {
                GameEventInfoes = gameEventInfos;
            }

            if (isRewarded != null)
            {
                Rewarded = isRewarded.Value;
            }
        }


        [DataMember(Code = (byte)175, IsOptional = true)]
        public List<Dictionary<byte, object>> GameEventInfoes { get; private set; }

        [DataMember(Code = (byte)125, IsOptional = true)]
        public bool Rewarded { get; private set; }
    }
}

/*
 * Response returning dungeon info as a raw byte array under required code 0x50.
 */
using System.Collections.Generic;
using Obravel.ClientServerAPI.Operations;
using Obravel.ClientServerAPI.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class UnlockTheDungeonResponse : BaseResponse
    {
        public UnlockTheDungeonResponse() {}

        public UnlockTheDungeonResponse(Dictionary<byte, object> dictionary)
            : base(dictionary)
        {
        }

        /// <summary>
        /// The array is stored by reference, so later changes the caller makes to it show through
        /// DungeonInfo.
        /// </summary>
        public UnlockTheDungeonResponse(byte[] dungeonInfo)
        {
            DungeonInfo = dungeonInfo;
        }



        [DataMember(Code = (byte)0x50, IsOptional = false)]
        public byte[] DungeonInfo { get; set; }
    }
}

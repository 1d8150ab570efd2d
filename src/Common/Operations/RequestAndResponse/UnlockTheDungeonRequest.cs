/*
 * Asks to unlock a dungeon, given by a required byte type under code 0x4C.
 */
using Obravel.ClientServerAPI.Operations;
using Obravel.ClientServerAPI.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class UnlockTheDungeonRequest : BaseRequest
    {
        public UnlockTheDungeonRequest() {}

        public UnlockTheDungeonRequest(byte dungeonType)
        {
            DungeonType = dungeonType;
        }



        [DataMember(Code = (byte)0x4C, IsOptional = false)]
        public byte DungeonType { get; set; }
    }
}

/*
 * Reads one castle level entry, holding its level, count and friend count, from a byte-keyed
 * dictionary sent by the server.
 */
using System.Collections.Generic;
using Epic.DataCommon.Types;

public class CastleLevelInfoResponseData
{
    public CastleLevelInfoResponseData()
    {
    }

    public short CastleLevel { get; set; }
    public byte Count { get; set; }
    public byte FriendCount { get; set; }

    public static CastleLevelInfoResponseData Deserialize(object value)
    {
        // All three keys are required, and each value must be boxed as exactly the type unboxed
        // here (short, byte, byte), or the cast throws.
        Dictionary<byte, object> map = (Dictionary<byte, object>)value;
        var castleInfo = new CastleLevelInfoResponseData
        {
            CastleLevel = (short)map[(byte)CustomParameterCode.CastleLevel],
            Count = (byte)map[(byte)CustomParameterCode.CastleCount],
            FriendCount = (byte)map[(byte)CustomParameterCode.FriendCount],
        };
        return castleInfo;
    }
    public override string ToString()
    {
        return string.Format(
            "Level info: CastleLevel={0}, Count={1}, FriendCount={2}",
            CastleLevel, Count, FriendCount);
    }
}

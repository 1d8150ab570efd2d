/*
 * Converts one purchasable base item to and from a byte-keyed dictionary for the network layer.
 * Serialize writes an instance, and SerializeItem writes an InvBaseItem directly under the same
 * keys. Deserialize and DeserializeMany read these dictionaries back. Every key is a
 * CustomParameterCode value cast to byte, so writer and reader must agree on those codes and on
 * the boxed value types cast here.
 */
using System.Collections;
using System.Collections.Generic;
using Epic.DataCommon.Helpers;
using Epic.DataCommon.Types;


public class BaseItemResponseData
{
    public BaseItemResponseData()
    {
    }

    /// <summary>
    /// Gets or sets the id of purchased item in InvBaseItem.
    /// </summary>
    /// <value>The identifier.</value>
    public int Id16 { get; set; }
    public byte Slot { get; set; }
    public byte Level { get; set; }
    public int Gold { get; set; }
    public int Crystals { get; set; }
    public int Teeth { get; set; }
    public byte HeroType { get; set; }
    public byte Quality { get; set; }
    public int LevelOrCount { get; set; }

    /// <summary>
    /// Writes all nine fields under the keys Deserialize reads, Teeth included.
    /// </summary>
    public Dictionary<byte, object> Serialize()
    {
        Dictionary<byte, object> result = new Dictionary<byte, object>();
        result[(byte)CustomParameterCode.BaseItemId16] = Id16;
        result[(byte)CustomParameterCode.Slot] = Slot;
        result[(byte)CustomParameterCode.Level] = Level;
        result[(byte)CustomParameterCode.BaseItemGold] = Gold;
        result[(byte)CustomParameterCode.Crystals] = Crystals;
        result[(byte)CustomParameterCode.HeroType] = HeroType;
        result[(byte)CustomParameterCode.Quality] = Quality;
        result[(byte)CustomParameterCode.LevelOrCount] = LevelOrCount;
        result[(byte)CustomParameterCode.BaseItemTeeth] = Teeth;
        return result;
    }

    public static Dictionary<byte, object> SerializeItem(InvBaseItem item)
    {
        Dictionary<byte, object> result = new Dictionary<byte, object>();
        result[(byte)CustomParameterCode.BaseItemId16] = item.id16;
        // Slot, type and quality are cast to byte before boxing because Deserialize unboxes them
        // as byte, and unboxing needs the exact stored type.
        result[(byte)CustomParameterCode.Slot] = (byte)item.slot;
        result[(byte)CustomParameterCode.Level] = item.minHeroLevel;
        result[(byte)CustomParameterCode.BaseItemGold] = item.gold;
        result[(byte)CustomParameterCode.Crystals] = item.crystals;
        result[(byte)CustomParameterCode.HeroType] = (byte)item.type;
        result[(byte)CustomParameterCode.Quality] = (byte)item.quality;
        result[(byte)CustomParameterCode.LevelOrCount] = item.defaultItemOrCount;
        result[(byte)CustomParameterCode.BaseItemTeeth] = item.teeth;

        return result;
    }

    public static BaseItemResponseData Deserialize(object value)
    {
        // Throws InvalidCastException when value is not a byte-keyed dictionary, and
        // KeyNotFoundException when any of the eight required keys is absent. Each unbox must
        // match the stored type exactly, so an int stored under Slot fails the (byte) cast.
        Dictionary<byte, object> map = (Dictionary<byte, object>) value;
        BaseItemResponseData result = new BaseItemResponseData
        {
            Slot = (byte) map[(byte) CustomParameterCode.Slot],
            Level = (byte) map[(byte) CustomParameterCode.Level],
            Gold = (int) map[(byte) CustomParameterCode.BaseItemGold],
            Crystals = (int) map[(byte) CustomParameterCode.Crystals],
            Id16 = (int) map[(byte) CustomParameterCode.BaseItemId16],
            HeroType = (byte) map[(byte) CustomParameterCode.HeroType],
            Quality = (byte) map[(byte) CustomParameterCode.Quality],
            LevelOrCount = (int) map[(byte) CustomParameterCode.LevelOrCount],    
        };
        // Teeth is optional. When its key is missing, the property keeps its default of 0, so
        // older payloads without it still deserialize.
        object resultTeeth;
        if (map.TryGetValue((byte) CustomParameterCode.BaseItemTeeth, out resultTeeth))
        {
            result.Teeth = (int) resultTeeth;
        }
        return result;
    }

    /// <summary>
    /// Expects an ArrayList whose elements are each byte-keyed item dictionaries. The order is
    /// kept, and an empty list gives an empty result.
    /// </summary>
    public static List<BaseItemResponseData> DeserializeMany(object value)
    {
        ArrayList items = (ArrayList) value;
        List<BaseItemResponseData> result = new List<BaseItemResponseData>();
        foreach (object item in items)
        {
            result.Add(Deserialize(item));
        }
        return result;
    }

    public override string ToString()
    {
        return string.Format("Item: id={0}, level={1}, slot={2}, type={3}", Id16, Level, Slot, HeroType);
    }
}

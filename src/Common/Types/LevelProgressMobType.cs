/*
 * Pairs a LevelProgressType with a MobType, built directly or from a key of two comma- or
 * space-separated parts that are each read by Enum.Parse. Parsing throws when a part is missing or
 * not a valid enum value. ToString prints each numeric code in brackets beside its name.
 */
using System;
using Epic.DataCommon.Types;

namespace Common.Types
{
    public struct LevelProgressMobType
    {
        public LevelProgressMobType(LevelProgressType progressType, MobType mobType)
        {
            ProgressType = progressType;
            MobType = mobType;
        }

        public LevelProgressMobType(string key)
        {
            var arr = key.Split(new[] { ",", " " }, StringSplitOptions.RemoveEmptyEntries);
            ProgressType = (LevelProgressType)Enum.Parse(typeof(LevelProgressType), arr[0]);
            MobType = (MobType)Enum.Parse(typeof(MobType), arr[1]);
        }

        public LevelProgressType ProgressType { get; private set; }

        public MobType MobType { get; private set; }

        public override string ToString()
        {
            return string.Format("[{0}] {1}, [{2}] {3}", (byte)ProgressType, ProgressType, (byte)MobType, MobType);
        }
    }
}

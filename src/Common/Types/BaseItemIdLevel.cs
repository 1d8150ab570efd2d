/*
 * Pairs a base item id with a level or count, built from two ints, from two strings, or from one
 * "id,level" string; ToString writes back that comma form. String input goes through Set, which
 * parses the id as a plain integer and hands the second part to StringToLevelOrCount for level
 * decoding.
 */
using System;

using Common.Helpers;

namespace Common.Types
{
    public struct BaseItemIdLevel
    {
        public BaseItemIdLevel(string str)
        {
            // Empty entries are dropped, so "12,,3" yields "12" and "3". Input with fewer than two
            // parts makes items[1] throw IndexOutOfRangeException.
            string[] items = str.Split(new char[]{','}, StringSplitOptions.RemoveEmptyEntries);

            Set(items[0], items[1]);
        }

        public BaseItemIdLevel(string baseItemIdStr, string levelOrCountStr)
        {
            Set(baseItemIdStr, levelOrCountStr);
        }

        public BaseItemIdLevel(int baseItemId, int level)
        {
            BaseItemId = baseItemId;
            Level = level;
        }

        public int BaseItemId { get; private set; }

        public int Level { get; private set; }

        private void Set(string baseItemIdStr, string levelOrCountStr)
        {
            BaseItemId = Int32.Parse(baseItemIdStr);
            Level = StringToLevelOrCount(levelOrCountStr);
        }

        public override string ToString()
        {
            return String.Format("{0},{1}", BaseItemId, Level);
        }

        private static int StringToLevelOrCount(string levelOrCountStr)
        {
            int level;

            // Empty or semicolon-containing text is read as up to three parts: number, enchant
            // level, then level. These default to 5, 0 and 0 when missing or unparsable. For
            // example, "" gives 5, 0, 0 and "3;2" gives 3, 2, 0 before CraftHelper computes the
            // level.
            if (string.IsNullOrEmpty(levelOrCountStr) || levelOrCountStr.Contains(";"))
            {
                string[] tempArr = (levelOrCountStr ?? string.Empty).Split(';');

                int number, levelEnchant, level_;

                if (tempArr.Length == 0 || string.IsNullOrEmpty(tempArr[0]) || !Int32.TryParse(tempArr[0], out number))
                    number = 5;

                if (tempArr.Length < 2 || string.IsNullOrEmpty(tempArr[1]) || !Int32.TryParse(tempArr[1], out levelEnchant))
                    levelEnchant = 0;

                if (tempArr.Length < 3 || string.IsNullOrEmpty(tempArr[2]) || !Int32.TryParse(tempArr[2], out level_))
                    level_ = 0;

                CraftHelper.CraftParamsToItemLevel(levelEnchant, level_, number, out level);
            }
            else
            {
                // Any other text must be a plain integer, or Int32.Parse throws.
                level = Int32.Parse(levelOrCountStr);
            }

            return level;
        }
    }
}

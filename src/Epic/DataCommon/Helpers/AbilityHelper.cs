/*
 * Computes the rules for a character's three ability slots: which ability type a new character
 * level unlocks, the character level an ability level needs, and what unlocking or raising an
 * ability costs. An ability value of 0 means locked and 1 means unlocked, and DefaultSkills starts
 * with only the first slot unlocked. GetFunds gives the unlock price from GetAbilityUnlockPrice
 * when the value is 0, and otherwise prices the value by its own formula.
 */
using Epic.DataCommon.Types;

namespace Epic.DataCommon.Helpers
{
    public class AbilityHelper
    {

        public const int UNLOCK_SPECIAL_1_LEVEL = 5;
        public const int UNLOCK_SPECIAL_2_LEVEL = 20;

        public const int SkillCount = 3;
        public const byte LockAbilityValue = 0;
        public static byte UnLockAbilityValue = 1;
        public const byte MaxAbilityLevel = 11;

        /// <summary>
        /// The first slot starts unlocked and the other two start locked, which gives SkillCount
        /// entries.
        /// </summary>
        public static readonly byte[] DefaultSkills = new byte[] { UnLockAbilityValue, LockAbilityValue, LockAbilityValue };

        /// <summary>
        /// The higher threshold is checked first, so any level of 20 or more gives Buff even though
        /// it also passes the Escape threshold. For example, level 12 gives Escape and level 4
        /// gives null.
        /// </summary>
        public static AbilityType? GetAbilityTypeForUnlockByLevel(int newLevel)
        {
            if (newLevel >= UNLOCK_SPECIAL_2_LEVEL)
            {
                return AbilityType.Buff;
            }
            if (newLevel >= UNLOCK_SPECIAL_1_LEVEL)
            {
                return AbilityType.Escape;
            }
            return null;
        }

        public static Funds GetAbilityUnlockPrice(AbilityType abilityType)
        {
            switch(abilityType)
            {
                case AbilityType.Escape:
                    return new Funds(0, 25);
                case AbilityType.Buff:
                    return new Funds(0, 100);
                default:
                    return new Funds(0, 0);
            }
        }
        /// <summary>
        /// returns min player character level, required for ability level upgrade
        /// </summary>
        public static int GetAllowedCharacterLevel(AbilityType abilityType, byte abilityLevel)
        {
            // Ability level 0 needs character level 1 for every type.
            if (abilityLevel == 0)
            {
                return 1;
            }
            switch (abilityType)
            {
                case AbilityType.Directional:
                    // Directional levels 1 to 5 need 8, 11, 14, 17 and 20, and from level 6 the
                    // cost is 22 plus 2 per level, so level 7 needs 24. Escape levels 1 to 4 need
                    // 9, 12, 15 and 18, then 20 plus 2 per level from 5. Buff needs 20 plus the
                    // level, so level 3 needs 23.
                    return abilityLevel < 6 ? 8 + (abilityLevel - 1) * 3 : 22 + (abilityLevel - 6) * 2;
                case AbilityType.Escape:
                    return abilityLevel < 5 ? 9 + (abilityLevel - 1) * 3 : UNLOCK_SPECIAL_2_LEVEL + (abilityLevel - 5) * 2;
                case AbilityType.Buff:
                    return UNLOCK_SPECIAL_2_LEVEL + abilityLevel;
                    default:
                    return 1;
            }
        }

        public static Funds GetFunds(byte abilityValue, AbilityType abilityType)
        {
            if (abilityValue == LockAbilityValue)
            {
                return GetAbilityUnlockPrice(abilityType);
            }
            if (abilityValue <= 5)
            {
                // Shift binds looser than multiplication, so this is 500 × ((type value + 1) <<
                // abilityValue). For a type whose numeric value is 1 at value 2, that is 500 × (2
                // << 2) = 4000, placed in the first Funds component.
                return new Funds(500 * ((((int) abilityType) + 1) * 1 << abilityValue), 0);
            }
            switch (abilityType)
            {
                case AbilityType.Directional:
                    // Above 5 the cost moves to the second Funds component and grows linearly,
                    // with the cast truncating it. Directional at 7 gives 43.75, which becomes 43,
                    // and Escape at 8 gives 62.5, which becomes 62.
                    return new Funds(0, (int) (6.25 * abilityValue));
                case AbilityType.Escape:
                    return new Funds(0, (int) (7.8125 * abilityValue));
                case AbilityType.Buff:
                    return new Funds(0, (int) (15.625 * abilityValue));
                default:
                    return new Funds(0, 0, 0);
            }
        }
    }
}

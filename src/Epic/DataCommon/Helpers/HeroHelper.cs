/*
 * Defines the default hero setup and the unlock rules. It lists the hero types a new player starts
 * with, which of them are locked and which is active. It also gives unlock prices and the share of
 * experience passed on to the party.
 */
using System;
using System.Collections.Generic;
using Epic.DataCommon.Types;

namespace Epic.DataCommon.Helpers
{
	public class HeroHelper
	{
		public static readonly IList<HeroType> DefaultTypes = new List<HeroType>
			{
				HeroType.Mage,
				HeroType.SwordsMan,
				HeroType.AxeMan
			};

		public static List<HeroType> LockedHeroes = new List<HeroType>
		{
			HeroType.Mage
		};

		public const HeroType DefaultActive = HeroType.Mage;

		public const Int32 DefaultExperience = 0;
		public const Int32 DefaultLevel = 1;

		public static bool GetDefaultActive(HeroType heroType)
		{
			return heroType == DefaultActive;
		}

		public static bool HeroIsLocked(Epic.DataCommon.Types.HeroType heroType)
		{
			return LockedHeroes.Contains(heroType);
		}

		public static bool CanBeUnlockedForFree(Epic.DataCommon.Types.HeroType heroType, int minHeroLevel)
		{
           // Only a locked Mage can be unlocked for free, and only once minHeroLevel reaches 20.
           // Every other case returns false.
           if (HeroIsLocked(heroType))
		   {
			   if (heroType == Epic.DataCommon.Types.HeroType.Mage)
				   return (minHeroLevel >= 20);
		   }
		   return false;
		}

		public static Funds GetHeroPriceUnlock(HeroType heroType)
		{
            // A Mage costs 100 crystal; any other type costs 1 crystal (Funds order is gold,
            // crystal, teeth).
            if (heroType == HeroType.Mage)
			    return new Funds(0, 100, 0);
            return new Funds(0, 1, 0);
		}

		public const float PartyExpCoeff = 0.3f;

        public static int ExpForParty(int exp)
		{
			// Takes 30 % and rounds with BaseHelper.Round, so 1000 experience gives 300.
			return BaseHelper.Round(exp*PartyExpCoeff);
		}
	}
}

/*
 * Works out the rewards for a finished stage: experience scaled by hero level, bag counts, a gold
 * cap, a crystal cap and per-mob-type count caps. Experience goes through three steps. The public
 * GetExperience asks GetFullExperience for the stage's scaled amount. GetFullExperience feeds
 * per-stage constants into the private five-argument GetExperience. The public method then cuts
 * the result to a fifth when the hero has reached an average level picked from the stage's
 * location. Every method is static and no fields are kept, so results depend only on the
 * arguments, and stages missing from a table get 0 or an empty dictionary.
 */
using Epic.DataCommon.Types;
using System;
using System.Collections.Generic;

namespace Epic.DataCommon.Helpers
{
	public class FinishLevelHelper
	{
		/// <summary>
		/// Casts the raw number straight to LevelProgressType with no range check; a value matching
		/// no listed stage falls to GetFullExperience's default of 0, so the result is 0 whether or
		/// not the fifth cut applies.
		/// </summary>
		public static int GetExp(int levelNumber, int heroLevel)
		{
			return GetExperience((LevelProgressType)levelNumber, heroLevel);
		}

		/// <summary>
		/// Same cast as GetExp, but returns the scaled amount without the high-level cut that
		/// GetExperience applies.
		/// </summary>
		public static int GetFullExp(int levelNumber, int heroLevel)
		{
			return GetFullExperience((LevelProgressType)levelNumber, heroLevel);
		}

		/// <summary>
		/// Returns the stage's scaled experience, divided by five when heroLevel is at or above the
		/// location's averageLevel; it depends on GameParams for the boss flag and location of the
		/// stage.
		/// </summary>
		public static int GetExperience(LevelProgressType levelProgress, int heroLevel)
		{
			var boss = GameParams.IsBossLocation(levelProgress);
			var location = GameParams.GetLocationType(levelProgress);

			// Stays 35 for any location the switch does not name, and for Swamp stages that
			// neither Swamp branch matches.
			int averageLevel = 35;
			switch (location)
			{
				case LocationType.Forest:
					// Boss stages get a higher threshold, so a hero can be a few levels stronger
					// before the cut applies there than on ordinary stages in the same location.
					averageLevel = boss ? 18 : 14;
					break;
				case LocationType.Desert:
					averageLevel = boss ? 29 : 24;
					break;
				case LocationType.Swamp:
					// These range checks rely on the numeric order of LevelProgressType, so
					// reordering or inserting enum members changes which stages get 30 or 34.
					if (levelProgress <= LevelProgressType.Swamp3)
					{
						averageLevel = 30;
					}
					else if (levelProgress >= LevelProgressType.Swamp5 && levelProgress <= LevelProgressType.Swamp8)
					{
						averageLevel = 34;
					}
					break;
				case LocationType.Winter:
					averageLevel = 36;
					break;
			}

			// Computed before the threshold test so the cut divides the already level-scaled
			// amount rather than the stage's base value.
			int result = GetFullExperience(levelProgress, heroLevel);
			// Worked example, assuming GameParams reports Forest1 as a non-boss Forest stage:
			// heroLevel 14 gives a full amount of 200 * 1.8 = 360, averageLevel is 14 and 14 <=
			// 14, so 360 / 5 = 72 is returned.
			if (averageLevel <= heroLevel)
			{
				// Integer division truncates, e.g. 289 / 5 gives 57.
				result = result / 5;
			}
			return result;
		}

		/// <summary>
		/// Maps each stage to a base experience, a hero-level window (from, to) and a maximum bonus
		/// fraction, then lets the private overload scale the base; unlisted stages give 0.
		/// </summary>
		static int GetFullExperience(LevelProgressType levelProgress, int heroLevel)
		{
			switch (levelProgress)
			{
				case LevelProgressType.Forest1:
					// Forest1 gives 200 below level 5, rising in steps to 200 * 1.8 = 360 from
					// level 13 upward.
					return GetExperience(200, heroLevel, 5, 13, 0.8f);
				case LevelProgressType.Forest2:
					return GetExperience(500, heroLevel, 3, 16, 1.5f);
				case LevelProgressType.Forest3:
					return GetExperience(250, heroLevel, 7, 13, 0.6f);
				case LevelProgressType.Forest4:
					return GetExperience(300, heroLevel, 8, 13, 0.45f);
				case LevelProgressType.Forest5:
					return GetExperience(350, heroLevel, 9, 13, 0.3f);
				case LevelProgressType.Forest6:
					return GetExperience(400, heroLevel, 10, 13, 0.2f);
				case LevelProgressType.Forest7:
					return GetExperience(800, heroLevel, 9, 16, 1.5f);
				case LevelProgressType.Desert1:
					return GetExperience(500, heroLevel, 13, 22, 0.7f);
				case LevelProgressType.Desert2:
					return GetExperience(600, heroLevel, 14, 22, 0.6f);
				case LevelProgressType.Desert3:
					return GetExperience(1500, heroLevel, 13, 26, 1.5f);
				case LevelProgressType.Desert4:
					return GetExperience(700, heroLevel, 14, 22, 0.4f);
				case LevelProgressType.Desert5:
					return GetExperience(800, heroLevel, 15, 22, 0.3f);
				case LevelProgressType.Desert6:
					return GetExperience(900, heroLevel, 16, 22, 0.2f);
				case LevelProgressType.Desert7:
					return GetExperience(1000, heroLevel, 17, 22, 0.15f);
				case LevelProgressType.Desert8:
					return GetExperience(3000, heroLevel, 19, 26, 0.75f);
				case LevelProgressType.Swamp1:
					return GetExperience(1200, heroLevel, 21, 23, 0.3f);
				case LevelProgressType.Swamp2:
					return GetExperience(1400, heroLevel, 22, 23, 0.2f);
				case LevelProgressType.Swamp3:
					// Here fromLevel equals toLevel, so there is no gradual phase: the reward
					// jumps from 1600 below level 23 to the full 1600 * 1.1 = 1760 at 23 and
					// above.
					return GetExperience(1600, heroLevel, 23, 23, 0.1f);
				case LevelProgressType.Swamp4:
					return GetExperience(6000, heroLevel, 24, 36, 0.3f);
				case LevelProgressType.Swamp5:
					return GetExperience(1800, heroLevel, 25, 26, 0.175f);
				case LevelProgressType.Swamp6:
					// The window of a single level again means a straight jump, from 2000 to 2150
					// at level 26.
					return GetExperience(2000, heroLevel, 26, 26, 0.075f);
				case LevelProgressType.Swamp7:
					return GetExperience(2200, heroLevel, 27, 30, 0.1f);
				case LevelProgressType.Swamp8:
					return GetExperience(2400, heroLevel, 28, 30, 0.05f);
				case LevelProgressType.Swamp9:
					return GetExperience(9000, heroLevel, 30, 36, 0.45f);
				case LevelProgressType.Winter1:
					return GetExperience(3500, heroLevel, 31, 35, 0.1f);
				case LevelProgressType.Winter2:
					return GetExperience(4000, heroLevel, 32, 35, 0.1f);
				case LevelProgressType.Winter3:
					return GetExperience(4500, heroLevel, 33, 35, 0.1f);
				case LevelProgressType.Winter4:
					return GetExperience(5000, heroLevel, 34, 35, 0.1f);
				case LevelProgressType.Winter5:
					// All five Winter stages share the same 0.1 bonus fraction and differ only in
					// base value and starting level.
					return GetExperience(15000, heroLevel, 35, 35, 0.1f);
				default:
					return 0;
			}
		}

		/// <summary>
		/// Raises the base amount in equal steps across the window. Below fromLevel the base is
		/// returned unchanged. Inside the window the bonus is maxPercent times (heroLevel -
		/// fromLevel + 1) / (toLevel - fromLevel + 1). At toLevel and above the full maxPercent
		/// applies.
		/// </summary>
		static int GetExperience(int defaultExperience, int heroLevel, int fromLevel, int toLevel, float maxPercent)
		{
			if (heroLevel < fromLevel)
			{
				return defaultExperience;
			}
			if (heroLevel < toLevel)
			{
				// The +1 terms mean the bonus is already one step above zero at heroLevel ==
				// fromLevel and stops one step short of maxPercent at toLevel - 1. Example for
				// Forest1 at level 9: (9 - 5 + 1) / (13 - 5 + 1) * 0.8 = 5/9 * 0.8 ≈ 0.444.
				var multipler = (heroLevel - fromLevel + 1f) / (toLevel - fromLevel + 1f) * maxPercent;
				// Continuing the example, 200 * 1.444 ≈ 288.9 rounds to 289. Math.Round with no
				// mode rounds exact halves to the even neighbour.
				return (int)System.Math.Round(defaultExperience * (1f + multipler));
			}
			// Reached when heroLevel >= toLevel, and also when heroLevel >= fromLevel and
			// fromLevel == toLevel, as with Swamp3.
			return (int)System.Math.Round(defaultExperience * (1f + maxPercent));
		}

		public static int GetBagCount(LevelProgressType levelProgress)
		{
			// For every stage listed in these tables, one of the two counts is 0: boss stages have
			// no mob bags and other stages no boss bags. The sum is therefore whichever count is
			// non-zero, and 0 for unlisted stages.
			return GetBossBagCount(levelProgress) + GetMobBagCount(levelProgress);
		}

		/// <summary>
		/// Only the stages listed here have boss bags, and their number grows by location: 3 in
		/// Forest, 4 in Desert, 5 in Swamp and Winter.
		/// </summary>
		public static int GetBossBagCount(LevelProgressType levelProgress)
		{
			switch (levelProgress)
			{
				case LevelProgressType.Forest2:
				case LevelProgressType.Forest7:
					return 3;
				case LevelProgressType.Desert3:
				case LevelProgressType.Desert8:
					return 4;
				case LevelProgressType.Swamp4:
				case LevelProgressType.Swamp9:
					return 5;
				// Gives the same 5 as the Swamp boss stages, but is written as a separate case, so
				// the two can be changed apart.
				case LevelProgressType.Winter5:
					return 5;
				default:
					return 0;
			}
		}

		/// <summary>
		/// Mob bags follow the same per-location progression (3, 4, 5, 5). The explicit 0 cases for
		/// boss stages give the same result as the default.
		/// </summary>
		public static int GetMobBagCount(LevelProgressType levelProgress)
		{
			switch (levelProgress)
			{
				case LevelProgressType.Forest1:
				case LevelProgressType.Forest3:
				case LevelProgressType.Forest4:
				case LevelProgressType.Forest5:
				case LevelProgressType.Forest6:
					return 3;
				case LevelProgressType.Forest2:
				case LevelProgressType.Forest7:
					return 0;
				case LevelProgressType.Desert1:
				case LevelProgressType.Desert2:
				case LevelProgressType.Desert4:
				case LevelProgressType.Desert5:
				case LevelProgressType.Desert6:
				case LevelProgressType.Desert7:
					return 4;
				case LevelProgressType.Desert3:
				case LevelProgressType.Desert8:
					return 0;
				case LevelProgressType.Swamp1:
				case LevelProgressType.Swamp2:
				case LevelProgressType.Swamp3:
				case LevelProgressType.Swamp5:
				case LevelProgressType.Swamp6:
				case LevelProgressType.Swamp7:
				case LevelProgressType.Swamp8:
					return 5;
				case LevelProgressType.Swamp4:
				case LevelProgressType.Swamp9:
					return 0;
				case LevelProgressType.Winter1:
				case LevelProgressType.Winter2:
				case LevelProgressType.Winter3:
				case LevelProgressType.Winter4:
					return 5;
				default:
					return 0;
			}
		}

		/// <summary>
		/// Gold cap per stage, with the boss stages holding the highest value in each location
		/// (e.g. 237 for Forest7, 2611 for Winter5); unlisted stages get 0.
		/// </summary>
		public static int GetMaxGold(LevelProgressType levelProgress)
		{
			switch (levelProgress)
			{
				case LevelProgressType.Forest1:
					return 182;
				case LevelProgressType.Forest2:
					return 169;
				case LevelProgressType.Forest3:
					return 126;
				case LevelProgressType.Forest4:
					return 154;
				case LevelProgressType.Forest5:
					return 166;
				case LevelProgressType.Forest6:
					return 162;
				case LevelProgressType.Forest7:
					return 237;
				case LevelProgressType.Desert1:
					return 206;
				case LevelProgressType.Desert2:
					return 204;
				case LevelProgressType.Desert3:
					return 530;
				case LevelProgressType.Desert4:
					return 216;
				case LevelProgressType.Desert5:
					return 336;
				case LevelProgressType.Desert6:
					return 354;
				case LevelProgressType.Desert7:
					return 506;
				case LevelProgressType.Desert8:
					return 820;
				case LevelProgressType.Swamp1:
					return 408;
				case LevelProgressType.Swamp2:
					return 486;
				case LevelProgressType.Swamp3:
					return 490;
				case LevelProgressType.Swamp4:
					return 1307;
				case LevelProgressType.Swamp5:
					return 626;
				case LevelProgressType.Swamp6:
					return 780;
				case LevelProgressType.Swamp7:
					return 866;
				case LevelProgressType.Swamp8:
					return 990;
				case LevelProgressType.Swamp9:
					return 2426;
				case LevelProgressType.Winter1:
					return 686;
				case LevelProgressType.Winter2:
					return 780;
				case LevelProgressType.Winter3:
					return 960;
				case LevelProgressType.Winter4:
					return 1000;
				case LevelProgressType.Winter5:
					return 2611;
				default:
					return 0;
			}
		}

		/// <summary>
		/// Returns 1 for every value, including stages listed nowhere else, because levelProgress
		/// is never read.
		/// </summary>
		public static int GetMaxCrystal(LevelProgressType levelProgress)
		{
			return 1;
		}

		/// <summary>
		/// Each call builds and returns a new dictionary, so a caller that changes the returned one
		/// does not affect later calls. A mob type with no key has no entry rather than a count of
		/// 0.
		/// </summary>
		public static IDictionary<MobType, int> GetMaxMobTypeCount(LevelProgressType levelProgress)
		{
			switch (levelProgress)
			{
				// In several stages a single mob type is capped at 1, such as Werewolf here and
				// LichGoblin, DeadLock, DeadLord, PytonFox, DemonBoss, DragonBoss and Crystalkeeper in the
				// stages below.
				case LevelProgressType.Forest1:
					// Listing the same MobType twice in any of these initializers would throw
					// ArgumentException at run time, because collection initializers call Add.
					return new Dictionary<MobType, int>
					{
						{ MobType.Goblin, 70 },
						{ MobType.Skeleton, 43 },
						{ MobType.Werewolf, 1 },
					};
				case LevelProgressType.Forest2:
					return new Dictionary<MobType, int>
					{
						{ MobType.LichGoblin, 1 },
						{ MobType.Goblin, 7 },
						{ MobType.Skeleton, 36 },
						{ MobType.Werewolf, 102 },
						{ MobType.Archer, 4 },
					};
				case LevelProgressType.Forest3:
					return new Dictionary<MobType, int>
					{
						{ MobType.Goblin, 28 },
						{ MobType.Skeleton, 32 },
						{ MobType.Werewolf, 25 },
						{ MobType.Archer, 15 },
					};
				case LevelProgressType.Forest4:
					return new Dictionary<MobType, int>
					{
						{ MobType.Goblin, 15 },
						{ MobType.Skeleton, 16 },
						{ MobType.Werewolf, 23 },
						{ MobType.Archer, 8 },
						{ MobType.Warlock, 25 },
						{ MobType.Ogre, 17 },
						{ MobType.DeadArcher, 1 },
					};
				case LevelProgressType.Forest5:
					return new Dictionary<MobType, int>
					{
						{ MobType.Goblin, 30 },
						{ MobType.Skeleton, 38 },
						{ MobType.Werewolf, 26 },
						{ MobType.Archer, 14 },
						{ MobType.DeadArcher, 2 },
					};
				case LevelProgressType.Forest6:
					return new Dictionary<MobType, int>
					{
						{ MobType.Goblin, 17 },
						{ MobType.Skeleton, 20 },
						{ MobType.Werewolf, 17 },
						{ MobType.Archer, 16 },
						{ MobType.Warlock, 26 },
						{ MobType.Ogre, 19 },
					};
				case LevelProgressType.Forest7:
					return new Dictionary<MobType, int>
					{
						{ MobType.DeadLock, 1 },
						{ MobType.Werewolf, 95 },
						{ MobType.Warlock, 17 },
						{ MobType.Ogre, 16 },
					};
				case LevelProgressType.Desert1:
					return new Dictionary<MobType, int>
					{
						{ MobType.Monkey, 18 },
						{ MobType.Slime, 33 },
						{ MobType.Werewolf, 17 },
						{ MobType.Hermit, 27 },
						{ MobType.Rascal, 25 },
					};
				case LevelProgressType.Desert2:
					return new Dictionary<MobType, int>
					{
						{ MobType.Monkey, 29 },
						{ MobType.Slime, 28 },
						{ MobType.Werewolf, 12 },
						{ MobType.Hermit, 12 },
						{ MobType.Archer, 30 },
						{ MobType.Rascal, 14 },
					};
				case LevelProgressType.Desert3:
					return new Dictionary<MobType, int>
					{
						{ MobType.DeadLord, 1 },
						{ MobType.Monkey, 2 },
						{ MobType.Slime, 29 },
						{ MobType.Werewolf, 48 },
						{ MobType.Hermit, 58 },
						{ MobType.Rascal, 18 },
					};
				case LevelProgressType.Desert4:
					return new Dictionary<MobType, int>
					{
						{ MobType.Monkey, 48 },
						{ MobType.Werewolf, 13 },
						{ MobType.Hermit, 14 },
						{ MobType.Archer, 22 },
						{ MobType.Nun, 6 },
						{ MobType.Rascal, 26 },
						{ MobType.Lizardman, 1 },
					};
				case LevelProgressType.Desert5:
					return new Dictionary<MobType, int>
					{
						{ MobType.Monkey, 34 },
						{ MobType.Slime, 30 },
						{ MobType.Hermit, 26 },
						{ MobType.Archer, 13 },
						{ MobType.Rascal, 25 },
						{ MobType.Lizardman, 6 },
						{ MobType.Berserk, 1 },
					};
				case LevelProgressType.Desert6:
					return new Dictionary<MobType, int>
					{
						{ MobType.Slime, 72 },
						{ MobType.Werewolf, 13 },
						{ MobType.Hermit, 20 },
						{ MobType.Nun, 16 },
						{ MobType.Rascal, 15 },
						{ MobType.Lizardman, 2 },
						{ MobType.DeadArcher, 2 },
					};
				case LevelProgressType.Desert7:
					return new Dictionary<MobType, int>
					{
						{ MobType.Monkey, 30 },
						{ MobType.Slime, 33 },
						{ MobType.Werewolf, 7 },
						{ MobType.Hermit, 36 },
						{ MobType.Nun, 18 },
						{ MobType.Rascal, 15 },
						{ MobType.Lizardman, 3 },
						{ MobType.Berserk, 3 },
					};
				case LevelProgressType.Desert8:
					return new Dictionary<MobType, int>
					{
						{ MobType.PytonFox, 1 },
						{ MobType.Slime, 32 },
						{ MobType.Hermit, 93 },
						{ MobType.Rascal, 32 },
					};
				case LevelProgressType.Swamp1:
					return new Dictionary<MobType, int>
					{
						{ MobType.Assassin, 17 },
						{ MobType.Priest, 21 },
						{ MobType.Hermit, 52 },
						{ MobType.Barbarian, 22 },
					};
				case LevelProgressType.Swamp2:
					return new Dictionary<MobType, int>
					{
						{ MobType.Assassin, 19 },
						{ MobType.Priest, 11 },
						{ MobType.Hermit, 34 },
						{ MobType.Fairy, 11 },
						{ MobType.Necromancer, 28 },
					};
				case LevelProgressType.Swamp3:
					return new Dictionary<MobType, int>
					{
						{ MobType.Priest, 14 },
						{ MobType.Hermit, 24 },
						{ MobType.Barbarian, 22 },
						{ MobType.Crossbowman, 13 },
						{ MobType.Axeman, 31 },
					};
				case LevelProgressType.Swamp4:
					return new Dictionary<MobType, int>
					{
						{ MobType.DemonBoss, 1 },
						{ MobType.Assassin, 8 },
						{ MobType.Crossbowman, 26 },
						{ MobType.Hermit, 87 },
						{ MobType.Necromancer, 27 },
						{ MobType.Axeman, 29 },
					};
				case LevelProgressType.Swamp5:
					return new Dictionary<MobType, int>
					{
						{ MobType.Assassin, 30 },
						{ MobType.Hermit, 13 },
						{ MobType.Fairy, 13 },
						{ MobType.Crossbowman, 18 },
						{ MobType.Necromancer, 29 },
						{ MobType.Wizard, 20 },
						{ MobType.Ace, 2 },
					};
				case LevelProgressType.Swamp6:
					return new Dictionary<MobType, int>
					{
						{ MobType.Priest, 34 },
						{ MobType.Barbarian, 26 },
						{ MobType.Fairy, 20 },
						{ MobType.Axeman, 19 },
						{ MobType.Wizard, 20 },
						{ MobType.Ace, 5 },
					};
				case LevelProgressType.Swamp7:
					return new Dictionary<MobType, int>
					{
						{ MobType.Assassin, 50 },
						{ MobType.Crossbowman, 17 },
						{ MobType.Axeman, 19 },
						{ MobType.Wizard, 22 },
						{ MobType.Necromancer, 25 },
						{ MobType.Ace, 7 },
					};
				case LevelProgressType.Swamp8:
					return new Dictionary<MobType, int>
					{
						{ MobType.Priest, 41 },
						{ MobType.Barbarian, 34 },
						{ MobType.Axeman, 25 },
						{ MobType.Wizard, 29 },
						{ MobType.Necromancer, 21 },
						{ MobType.Ace, 7 },
						{ MobType.DeadSnake, 2 },
					};
				case LevelProgressType.Swamp9:
					return new Dictionary<MobType, int>
					{
						{ MobType.DragonBoss, 1 },
						{ MobType.Assassin, 34 },
						{ MobType.Priest, 68 },
						{ MobType.Wizard, 66 },
						{ MobType.Necromancer, 70 },
					};
				case LevelProgressType.Winter1:
					return new Dictionary<MobType, int>
					{
						{ MobType.Hunter, 32 },
						{ MobType.Yaksha, 28 },
						{ MobType.ArchmageBoss, 21 },
						{ MobType.Berseker, 25 },
						{ MobType.Akuma, 20 },
						{ MobType.Necromancer, 6 },
						{ MobType.Hermit, 22 },
						{ MobType.Yeti, 1 },
					};
				case LevelProgressType.Winter2:
					return new Dictionary<MobType, int>
					{
						{ MobType.Yaksha, 62 },
						{ MobType.Berseker, 24 },
						{ MobType.Haunted, 14 },
						{ MobType.Akuma, 24 },
						{ MobType.Wizard, 8 },
						{ MobType.Axeman, 4 },
						{ MobType.Gargoyle, 22 },
						{ MobType.Yeti, 2 },
					};
				case LevelProgressType.Winter3:
					return new Dictionary<MobType, int>
					{
						{ MobType.ArchmageBoss, 26 },
						{ MobType.Berseker, 44 },
						{ MobType.Haunted, 20 },
						{ MobType.Akuma, 27 },
						{ MobType.Gargoyle, 43 },
						{ MobType.Hermit, 18 },
						{ MobType.Vampire, 2 },
					};
				case LevelProgressType.Winter4:
					return new Dictionary<MobType, int>
					{
						{ MobType.Hunter, 39 },
						{ MobType.Haunted, 16 },
						{ MobType.Akuma, 47 },
						{ MobType.GargoylesShaman, 50 },
						{ MobType.Gargoyle, 29 },
						{ MobType.Vampire, 2 },
						{ MobType.Yeti, 2 },
					};
				// The last stage uses the same single-count pattern for its unique mob as the
				// other stages marked as bosses by GetBossBagCount.
				case LevelProgressType.Winter5:
					return new Dictionary<MobType, int>
					{
						{ MobType.Crystalkeeper, 1 },
						{ MobType.Yaksha, 65 },
						{ MobType.Berseker, 50 },
						{ MobType.Akuma, 65 },
						{ MobType.Hermit, 25 },
						{ MobType.Gargoyle, 35 },
					};
				default:
					// Unlisted stages get an empty dictionary rather than null, so callers can
					// enumerate or look up keys without a null check.
					return new Dictionary<MobType, int>();
			}
		}
	}
}

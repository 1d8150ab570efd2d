/*
 * Byte kinds of payment or reward transaction, numbered implicitly from BuyItem at 0 to UnlockHero
 * at 42.
 */
namespace Epic.DataCommon.Types
{
	public enum PaymentType : byte
	{
		BuyItem = 0,
		/// <summary>
		/// Each implicit member is the previous value plus one, so inserting a member here
		/// renumbers all later ones.
		/// </summary>
		SellItem,
		BuyAmount,
		FinishLevelReward,
		MysteryBagLevel,
		Revive,
		BuyPackage,
		ExtendItem,
		QuestDailyReward,
		QuestNextMissionReward,
		QuestNextLevelReward,
		QuestDailyBonusReward,
		QuestOnceMonsterKillReward,
		Promotion,
		MysteryBagRaid,
		QuestOnceMissionReward,
		QuestOnceTalkReward,
		DragonGameEvent,
		NazgulGameEvent,
		MobsGameEvent,
		BuyHeroForParty,
		MagicBox,
		QuestDailyRaidReward,
		QuestDailyScrollReward,
		SocialConnectBonus,
		FinishRaidReward,
		FinishTowerLevelReward,
		TowerGameEvent,
		EnterTheTower,
		QuestDailyTavernBonusReward,
		QuestLocalReward,
		SocialShareBonus,
		QuestOffLineBonusReward,
		QuestGameEvent,
		ChangeByAdmin,
		GamevilFree,
		QuestDailyTowerReward,
		QuestGiftReward,
		ExtendSkill,
		UnlockTheDungeon,
		MysteryBagDungeon,
		FinishTheDungeonReward,
		UnlockHero,
		/// <summary>
		/// Fixed at the top of the byte range, these two stay apart from the implicit run however
		/// far it grows below 254.
		/// </summary>
		RealMoneyPayments = 254,
		Unknown = 255
	}
}

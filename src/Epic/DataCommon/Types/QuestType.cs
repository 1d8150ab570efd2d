/*
 * Int quest kinds numbered implicitly from DailyMission at 0 to DailyTower at 18, with None fixed
 * at 255.
 */
namespace Epic.DataCommon.Types
{
	public enum QuestType
	{
		DailyMission = 0,
		NextMission,
		NextLevel,
		DailyBonus,
		OnceMonsterKill,
		OnceMission,
		OnceNpcTalk,
		DailyRaid,
		DailyScroll,
		DailyTavernBonus,
		PurchaseQuest,
		ChangeLeader,
		UpgradeItem,
		UpgradeSkill,
		Elevator,
		OffLineBonus,
		GameEvent,
		FreeGift,
		DailyTower,
		None = 255
	}
}

/*
 * Holds the signed-in player's account data, keeping potion counts, quest status and level
 * progress in anti-cheat obscured types. The constructor starts Funds at zero so it is never null
 * before server data arrives. SetResponceData overwrites every property from a UserResponseData
 * and rebuilds Funds from its gold, crystal and teeth values.
 */
using Common.Types;
using Epic.DataCommon.Types;
using CodeStage.AntiCheat.ObscuredTypes;

public class UserInfo
{
    public UserInfo()
    {
        Funds = new Funds(0, 0, 0);
    }

    public long Id { get; set; }
    public string PartyName { get; set; }
    public Funds Funds { get; set; }
    public int ReputationAmount { get; set; }
    public ObscuredInt HealthPotions { get; set; }
    public ObscuredInt ManaPotions { get; set; }
    public long HeroId { get; set; }
    public byte MagicBoxPickedUpCrystals { get; set; }
    public ObscuredLong LocalQuestStatus { get; set; }
    public ObscuredShort FinishedLevel { get; set; }

    public void SetResponceData(UserResponseData data)
    {
        Id = data.Id;
        PartyName = data.PartyName;
        ReputationAmount = data.Reputation;
        Funds = new Funds(data.Gold, data.Crystal, data.Teeth);
        HealthPotions = data.HealthPotionCount;
        ManaPotions = data.ManaPotionCount;
        HeroId = data.HeroId;
        MagicBoxPickedUpCrystals = data.MagicBoxCount;
        // The explicit casts convert the server's progress and quest fields to the widths these
        // obscured properties hold.
        FinishedLevel = (short)data.LevelProgress;
        LocalQuestStatus = (long)data.LocalQuests;
    }
}

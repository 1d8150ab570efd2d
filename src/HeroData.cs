using System.Collections.Generic;
using Epic.DataCommon.Helpers;
using Epic.DataCommon.Types;

/// <summary>
/// A hero's data as the server sends it (HeroResponseData, a profile) or as the game makes one for a
/// fight without the server; the player's own heroes share the account's common items.
/// </summary>
public class HeroData : HeroView
{
    public HeroData(HeroResponseData data)
        : this(data.Id, data.UserId, data.PartyName, (HeroType)data.Type, data.Experience, data.Party ?? new long[0], data.Skills, data.Inventory)
    {
    }

    public HeroData(HeroProfileResponse profile)
        : this(profile.HeroId, profile.UserId, profile.PartyName, (HeroType)profile.HeroType, profile.Experience, new long[0], profile.Skills, profile.Inventory)
    {
    }

    private HeroData(long id, long accountId, string accountName, HeroType type, int exp, long[] party, long skills, List<ItemResponseData> items)
    {
        Id = id;
        AccountId = accountId;
        AccountName = accountName;
        Type = type;
        Exp = exp;
        partyIds = party;
        this.skills = skills;
        HeroInventory = new Inventory(accountId == AccountState.Id, items.ConvertAll(item => new InvGameItem(item)));
    }

    /// <summary>
    /// A hero of the player's with no experience and the skills that a new hero has.
    /// </summary>
    public static HeroData CreateNewHero(int id, HeroType type, long[] party)
    {
        long skills = 0;
        for (int i = 0; i < AbilityHelper.DefaultSkills.Length; i++)
        {
            skills |= (long)AbilityHelper.DefaultSkills[i] << i * 8;
        }
        return new HeroData(id, AccountState.Id, AccountState.PartyName, type, 0, party, skills, new List<ItemResponseData>());
    }

    public void UpgradeSkill(int skillIndex)
    {
        skills += 1L << skillIndex * 8;
    }
}

using System.Collections.Generic;
using Epic.DataCommon.Helpers;
using Epic.DataCommon.Types;

/// <summary>
/// A hero as the game shows it: whose it is, its type, experience and level, its skills (one byte a
/// skill, the first skill lowest), its party (the ids of the two heroes that go with it, whose views
/// AccountState holds) and its inventory.
/// </summary>
public class HeroView
{
    protected long[] partyIds;
    protected long skills;

    public long Id { get; protected set; }

    public long AccountId { get; protected set; }

    public string AccountName { get; protected set; }

    public HeroType Type { get; protected set; }

    public int Exp { get; set; }

    public int Level
    {
        get { return ExpHelper.Calc(Exp).level; }
    }

    public Inventory HeroInventory { get; protected set; }

    public List<HeroView> Party
    {
        get { return new List<long>(partyIds).ConvertAll(AccountState.GetHeroView); }
    }

    /// <summary>
    /// The level of the skill; 0 is a skill not unlocked yet.
    /// </summary>
    public byte GetSkillLevel(int skillIndex)
    {
        return (byte)(skills >> skillIndex * 8);
    }

    /// <summary>
    /// Where the hero with that id stands in the party; -1 when it is not in it.
    /// </summary>
    public int GetBuddyIndex(long heroId)
    {
        return System.Array.IndexOf(partyIds, heroId);
    }

    public void ChangeParty(int buddyIndex, long heroId)
    {
        partyIds[buddyIndex] = heroId;
    }
}

/// <summary>
/// Duration buff that adds armorIncrease in the fourth StatsBonus slot and shows the BuffDefenceFx
/// aura.
/// </summary>
public class DefenceBuff : DurationBuff
{
    public DefenceBuff(BaseUnit unit, float armorIncrease, float duration)
        : base(unit, duration, "BuffDefenceFx", null, null)
    {
        this.bonus = new StatsBonus(0f, 0f, 0f, armorIncrease, 0f);
    }
}

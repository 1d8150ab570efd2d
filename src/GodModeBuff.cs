/// <summary>
/// Duration buff with no visuals that sets godMode on creation and clears it when it ends through
/// ApplyOnEnd.
/// </summary>
public class GodModeBuff : DurationBuff
{
    public GodModeBuff(BaseUnit unit, float duration)
        : base(unit, duration, null, null, null)
    {
        unit.godMode = true;
    }

    protected override void ApplyOnEnd(BaseUnit unit)
    {
        unit.godMode = false;
    }
}

/// <summary>
/// SpeedBuff with the FuryFx and OverKillGroundEffect visuals. Its bonus, computed from the unit,
/// replaces the zero bonus given to the base. On expiry it ends the hero's overkill.
/// </summary>
public class FurryBuff : SpeedBuff
{
    public FurryBuff(BaseUnit unit, float duration, float speedModifier)
        : base(unit, duration, speedModifier, new StatsBonus(0f, 0f, 0f, 0f, 0f), "FuryFx", "OverKillGroundEffect")
    {
        // The fifth bonus slot is 9999 minus the unit's con, so con 120 gives 9879; the fourth
        // slot repeats base def.
        float conBonus = 9999.0f - unit.con;
        bonus = new StatsBonus(0f, 0f, 0f, unit.BaseStats.def, conBonus);
    }

    public override float ApplyOnAttack(BaseUnit target, float damage)
    {
        // Returns the full damage, whereas AntiMobBuff returns only a fraction.
        return damage;
    }

    protected override void ApplyOnEnd(BaseUnit unit)
    {
        base.ApplyOnEnd(unit);
        
        Hero.instance.FinishOverkill();
    }
}

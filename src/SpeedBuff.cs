/// <summary>
/// Speeds the unit up for its duration by a share of its normal speed (a modifier of 2 adds twice
/// the normal speed) and adds its stats bonus.
/// </summary>
public class SpeedBuff : DurationBuff
{
    private float deltaSpeed;

    public SpeedBuff(BaseUnit unit, float duration, float speedModifier, StatsBonus bonus, string effectPath = null, string groundEffectPath = null)
        : base(unit, duration, effectPath, groundEffectPath)
    {
        this.bonus = bonus;
        deltaSpeed = unit.defaultUnitSpeed * speedModifier;
        unit.navMeshAgent.speed += deltaSpeed;
    }

    protected override void ApplyOnEnd(BaseUnit unit)
    {
        unit.navMeshAgent.speed -= deltaSpeed;
    }
}

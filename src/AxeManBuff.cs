/// <summary>
/// The axe man's party buff: hits on enemies deal a share more damage.
/// </summary>
public class AxeManBuff : AttackBuff
{
    public AxeManBuff(BaseUnit unit, float percentIncrease, float duration, string abilityAuraPrefabPath, string targetAuraPrefabPath)
        : base(unit, percentIncrease, duration, abilityAuraPrefabPath, targetAuraPrefabPath)
    {
    }
}

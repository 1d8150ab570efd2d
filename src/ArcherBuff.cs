/// <summary>
/// The archer's party buff: health regeneration by a percentage of full health each second.
/// </summary>
public class ArcherBuff : RegenBuff
{
    public ArcherBuff(BaseUnit unit, float percentIncrease, float duration, string abilityAuraPrefabPath, string targetAuraPrefabPath)
        : base(unit, percentIncrease, -1, duration, abilityAuraPrefabPath, targetAuraPrefabPath)
    {
    }
}

/// <summary>
/// AntiBossBuff fixed to MobType.ZombiePurple, so callers pass only the ratios, duration, effect
/// paths and an optional bonus.
/// </summary>
public class AntiVioletZombieBuff : AntiBossBuff
{
    public AntiVioletZombieBuff(BaseUnit unit, float attackRatio, float defenseRatio, float duration, string auraPrefabPath, string bossStartEffectPrefabPath, StatsBonus bonus = null)
        : base(unit, Epic.DataCommon.Types.MobType.ZombiePurple, attackRatio, defenseRatio, duration, auraPrefabPath, bossStartEffectPrefabPath, bonus)
    {
    }
}

/// <summary>
/// AntiBossBuff fixed to MobType.ZombieDesert, so callers pass only the ratios, duration, effect
/// paths and an optional bonus.
/// </summary>
public class AntiDesertZombieBuff : AntiBossBuff
{
    public AntiDesertZombieBuff(BaseUnit unit, float attackRatio, float defenseRatio, float duration, string auraPrefabPath, string bossStartEffectPrefabPath, StatsBonus bonus = null)
        : base(unit, Epic.DataCommon.Types.MobType.ZombieDesert, attackRatio, defenseRatio, duration, auraPrefabPath, bossStartEffectPrefabPath, bonus)
    {
    }
}

/// <summary>
/// AntiBossBuff fixed to MobType.ZombieGreen, so callers pass only the ratios, duration, effect
/// paths and an optional bonus.
/// </summary>
public class AntiGreenZombieBuff : AntiBossBuff
{
    public AntiGreenZombieBuff(BaseUnit unit, float attackRatio, float defenseRatio, float duration, string auraPrefabPath, string bossStartEffectPrefabPath, StatsBonus bonus = null)
        : base(unit, Epic.DataCommon.Types.MobType.ZombieGreen, attackRatio, defenseRatio, duration, auraPrefabPath, bossStartEffectPrefabPath, bonus)
    {
    }
}

/// <summary>
/// AntiBossBuff fixed to MobType.ZombieMummy, so callers pass only the ratios, duration, effect
/// paths and an optional bonus.
/// </summary>
public class AntiMummyZombieBuff : AntiBossBuff
{
    public AntiMummyZombieBuff(BaseUnit unit, float attackRatio, float defenseRatio, float duration, string auraPrefabPath, string bossStartEffectPrefabPath, StatsBonus bonus = null)
        : base(unit, Epic.DataCommon.Types.MobType.ZombieMummy, attackRatio, defenseRatio, duration, auraPrefabPath, bossStartEffectPrefabPath, bonus)
    {
    }
}

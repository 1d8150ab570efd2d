/// <summary>
/// Buff against one mob type: it adds the attack share from AntiMobBuff and also returns a share of
/// damage taken from enemies of that type. An optional StatsBonus given to the constructor replaces
/// the inherited bonus field and is what GetBonus returns.
/// </summary>
public class AntiBossBuff : AntiMobBuff
{
    protected float defenseRatio;

    public AntiBossBuff(BaseUnit unit, Epic.DataCommon.Types.MobType type, float attackRatio, float defenseRatio, float duration, string auraPrefabPath, string bossStartEffectPrefabPath, StatsBonus bonus = null)
        : base(unit, type, attackRatio, duration, auraPrefabPath, bossStartEffectPrefabPath)
    {
        this.defenseRatio = defenseRatio;
        this.bonus = bonus;
    }

    public override StatsBonus GetBonus()
    {
        if (bonus != null)
            return bonus;
        return base.GetBonus();
    }

    public override float ApplyOnDefence(BaseUnit target, float takenDamage)
    {
        BaseEnemy currentEnemy = target as BaseEnemy;
        // Only a BaseEnemy whose mobType matches counts, so taking 50 damage with defenseRatio 0.4
        // gives 20, and any other attacker gives 0.
        if (null != currentEnemy && currentEnemy.mobType == this.type)
            return (takenDamage * defenseRatio);
        return 0;
    }
}

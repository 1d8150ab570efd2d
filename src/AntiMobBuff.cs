/// <summary>
/// Duration buff whose attack contribution applies to only one mob type. The aura and boss start
/// effect paths go to DurationBuff, with no ground effect, and GetMobType exposes the chosen type.
/// </summary>
public class AntiMobBuff : DurationBuff
{
    protected Epic.DataCommon.Types.MobType type;
    protected float ratio;

    public AntiMobBuff(BaseUnit unit, Epic.DataCommon.Types.MobType type, float ratio, float duration, string auraPrefabPath, string bossStartEffectPrefabPath)
        : base(unit, duration, auraPrefabPath, null, bossStartEffectPrefabPath)
    {
        this.type = type;
        this.ratio = ratio;
    }

    public override float ApplyOnAttack(BaseUnit target, float damage)
    {
        BaseEnemy currentEnemy = target as BaseEnemy;
        // A target that is not a BaseEnemy, or has another mobType, gives 0; otherwise with ratio
        // 0.25 an 80-damage hit yields 20.
        if (null != currentEnemy && currentEnemy.mobType == this.type)
            return (damage * ratio);
        return 0;
    }

    public Epic.DataCommon.Types.MobType GetMobType
    {
        get
        {
            return type;
        }
    }
}

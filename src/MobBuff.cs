using UnityEngine;

/// <summary>
/// A mob's edge from its level: it hits a unit of lower level harder by a tenth of the hit for each
/// level between them, and one of higher level softer, never below a tenth of the hit. A trap of a
/// level hits the same way. The buff lasts the mob's life.
/// </summary>
public class MobBuff : Buff
{
    private BaseEnemy enemy;

    public MobBuff(BaseEnemy enemy)
    {
        this.enemy = enemy;
    }

    public static float TrapDamageMultiplier(int level, BaseUnit unit)
    {
        return Mathf.Max(0.1f, 1f + 0.1f * (level - unit.level));
    }

    public override float ApplyOnAttack(BaseUnit target, float damage)
    {
        return damage * (TrapDamageMultiplier(enemy.level, target) - 1f);
    }

    protected override bool Update()
    {
        return true;
    }
}

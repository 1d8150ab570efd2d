/*
 * A timed buff whose attack hook returns the hit's damage scaled by a fixed ratio against enemies
 * and zero against anything else.
 */
using UnityEngine;

public class AttackBuff : DurationBuff
{
    protected float ratio;

    public AttackBuff(BaseUnit unit, float damageInc, float duration, string abilityAuraPrefabPath, string targetAuraPrefabPath = null):base(unit, duration, abilityAuraPrefabPath, targetAuraPrefabPath, null)
    {
        ratio = damageInc;
    }

    public override float ApplyOnAttack(BaseUnit target, float damage)
    {
        var enemy = target as BaseEnemy;
        if (null != enemy)
        {
            // For example, damage 10 with ratio 0.5 returns 5.
            return damage * ratio;
        }

        // A null target or one that is not a BaseEnemy also falls through to here.
        return 0;
    }
}

/*
 * Duration buff that restores a percentage of maximum hp and mana each second while the unit
 * lives. A percentage of zero or less leaves that stat's rate at -1, which switches it off.
 */
using UnityEngine;

public class RegenBuff : DurationBuff
{
    protected BaseUnit unit;
    protected float hpRegIncrease = -1;
    protected float mpRegIncrease = -1;

    public RegenBuff(BaseUnit unit, float hpPercentIncrease, float mpPercentIncrease, float duration, string abilityAuraPrefabPath, string targetAuraPrefabPath = null)
        : base(unit, duration, abilityAuraPrefabPath, targetAuraPrefabPath, null)
    {
        this.unit = unit;

        if (hpPercentIncrease > 0)
            hpRegIncrease = hpPercentIncrease / 100f;

        if (mpPercentIncrease > 0)
            mpRegIncrease = mpPercentIncrease / 100f;
    }

    protected override bool Update()
    {
        if (!unit.IsDead)
        {
            if (hpRegIncrease > 0)
                unit.hp = Mathf.Min(unit.BaseStats.hp, unit.hp + hpRegIncrease * unit.BaseStats.hp * Time.deltaTime);

            if (mpRegIncrease > 0)
                unit.mana = Mathf.Min(unit.BaseStats.mp, unit.mana + mpRegIncrease * unit.BaseStats.mp * Time.deltaTime);
        }

        // The timer keeps running while the unit is dead.
        return base.Update();
    }
}

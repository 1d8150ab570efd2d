/*
 * Base for every effect held in a unit's activeBuffs list, with static helpers that add, choose
 * and expire buffs. AddBuff removes any earlier buff of the same DurationBuff subtype and then
 * hands the new one to the unit. CheckBuffs polls each buff's Update and ends those that report
 * false. Subclasses take part through GetBonus, ApplyOnAttack and ApplyOnDefence, whose defaults
 * add nothing.
 */
using System.Collections.Generic;

public abstract class Buff
{
    /// <summary>
    /// The default all-zero bonus keeps GetBonus neutral until a subclass replaces this field.
    /// </summary>
    protected StatsBonus bonus = new StatsBonus(0f, 0f, 0f, 0f, 0f);

    public static void AddBuff(BaseUnit unit, Buff buff)
    {
        List<Buff> oldBuffs = new List<Buff>();
        // Only DurationBuff subclasses are exclusive, and the match is on the exact runtime type.
        // Non-duration buffs such as WingsBuff are added alongside existing ones, and two
        // different AntiBossBuff subclasses can coexist.
        if (buff is DurationBuff) //if this buff with same type already exists
        {
            DurationBuff durationBuff = (DurationBuff)buff;
            foreach (Buff b in unit.activeBuffs)
            {
                if (b.GetType() == durationBuff.GetType())
                    oldBuffs.Add(b);
            }
        }

        // Replaced buffs are removed without ApplyOnEnd being called. Their particles stop
        // emitting, and their objects are destroyed two seconds later so the visuals fade out.
        foreach (Buff oldBuff in oldBuffs) //delete old buffs
        {
            if (oldBuff is DurationBuff)
            {
                DurationBuff durBuff = (DurationBuff)oldBuff;
                foreach (UnityEngine.GameObject effect in durBuff.effects)
                {
                    if (effect == null)
                        continue;
                    foreach (UnityEngine.ParticleSystem sys in effect.GetComponentsInChildren<UnityEngine.ParticleSystem>())
                        sys.enableEmission = false;
                    UnityEngine.Object.Destroy(effect, 2.0f);
                }
                durBuff.effects.Clear();
            }
            unit.activeBuffs.Remove(oldBuff);
        }

        oldBuffs.Clear();
        unit.AddBuff(buff, false);
    }

    public static void UseBuffForType(BaseUnit localUnit, byte heroType, float percentIncrease, float duration)
    {
        DurationBuff audioBuff = null;
        // Any hero type without its own case falls back to the AxeManBuff variant.
        switch (heroType)
        {
            case (byte)Epic.DataCommon.Types.HeroType.AxeMan:
                audioBuff = new AxeManBuff(localUnit, percentIncrease, duration, "WarriorAbility3Aura", "AuraTargetWarior");
                break;

            case (byte)Epic.DataCommon.Types.HeroType.SwordsMan:
                audioBuff = new SwordsManBuff(localUnit, percentIncrease, duration, "KnightAbility3Aura", "AuraTargetKnight");
                break;

            case (byte)Epic.DataCommon.Types.HeroType.Archer:
                audioBuff = new ArcherBuff(localUnit, percentIncrease, duration, "ArcherAbility3Aura", "AuraTargetArcher");
                break;

            case (byte)Epic.DataCommon.Types.HeroType.Mage:
                audioBuff = new WizardBuff(localUnit, percentIncrease, duration, "WizardAbility3Aura", "AuraTargetWizard");
                break;

            default:
                audioBuff = new AxeManBuff(localUnit, percentIncrease, duration, "WarriorAbility3Aura", "AuraTargetWarior");
                break;
        }

        Buff.AddBuff(localUnit, audioBuff);
    }

    public static void CheckBuffs(BaseUnit unit)
    {
        // Update is called once for each buff in a pass. A false result runs ApplyOnEnd on this
        // unit and removes the buff in the same sweep.
        unit.activeBuffs.RemoveAll(obj =>
        {
            if (!obj.Update())
            {
                obj.ApplyOnEnd(unit);
                return true;
            }
            return false;
        });
    }

    protected abstract bool Update();

    public virtual StatsBonus GetBonus()
    {
        return bonus;
    }

    public virtual void ClearBuff(BaseUnit unit)
    {
        this.ApplyOnEnd(unit);
    }

    public virtual float ApplyOnAttack(BaseUnit target, float damage)
    {
        return 0;
    }

    public virtual float ApplyOnDefence(BaseUnit target, float takenDamage)
    {
        return 0;
    }

    protected virtual void ApplyOnEnd(BaseUnit unit)
    {
    }
}

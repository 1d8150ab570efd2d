/*
 * Applies consumable scrolls as timed buffs and visual effects on hero units, and decides whether
 * a scroll may be used in the current place and situation. The caller checks CanUseItem, then
 * ItemAction picks the target units and calls ItemActionOnUnit for each. ItemActionOnUnit maps the
 * item type to a private helper that adds one buff through Buff.AddBuff. The checks read the
 * hero's active buffs. The anti-dragon and anti-knight helpers store their start times in static
 * fields, which CanUseItem later uses to show the seconds left.
 */
using System.Collections;
using System.Collections.Generic;
using Epic.DataCommon.Types;
using UnityEngine;

public class ScrollMagic  {

    /// <summary>
    /// Time.time when the anti-dragon scroll was last applied; CanUseItem reads it to count down
    /// the remaining seconds.
    /// </summary>
    private static float startUseDragonScroll;
    /// <summary>
    /// Time.time when the anti-dark-knight scroll was last applied, used the same way for its
    /// countdown.
    /// </summary>
    private static float startUseKnightScroll;

    /// <summary>
    /// Length in seconds of the anti-mob, anti-boss, anti-dragon and anti-knight buffs, and the
    /// base for the countdown in CanUseItem.
    /// </summary>
    private const int raidScrollDuration = 30;

    /// <summary>
    /// Called once CanUseItem passes. It handles the party revive directly, applies the other
    /// scrolls to one or all hero characters, and in some modes reports the use to the server.
    /// </summary>
    public static void ItemAction(InvGameItem item)
    {
        bool isAllBuddiesItem = false;
        BaseItemType itemType = (BaseItemType)item.baseItemID;

        // Revive is handled only here: each buddy in the party gets an aura effect and is
        // resurrected, and the method returns before the network report below.
        if (itemType == BaseItemType.ReviveBuddies)
        {
            GameObject scrollObject = Resources.Load("ReviveAuraSfx") as GameObject;
            foreach (Buddy b in Hero.party)
            {
                GameObject bufEffect = Object.Instantiate(scrollObject, b.transform.position, Quaternion.identity) as GameObject;
                // Parenting the effect to the buddy keeps it moving with that buddy.
                bufEffect.transform.parent = b.transform;   
                ResurrectEffect re = bufEffect.GetComponent<ResurrectEffect>();
                re.PlayEffect();
                b.Resurect();
            }
            return;
        }
        
        // Types listed here are applied to the unit of every entry in Hero.Characters; any other
        // type goes only to Hero.Unit.
        switch(itemType)
        {
            case BaseItemType.AntiMobOgreScroll:
            case BaseItemType.AntiMobScorpScroll:
            case BaseItemType.AntiMobGolemScroll:
            case BaseItemType.AntiMobTreewalkerScroll:
            case BaseItemType.AntiMobRhinoScroll:
            case BaseItemType.AntiDragonScroll:
            case BaseItemType.AntiDarkKnightScroll:
            case BaseItemType.DamageX10:
            case BaseItemType.DamageX25:
            case BaseItemType.DefenseX10:
            case BaseItemType.DefenseX25:
            case BaseItemType.HealingX10:
            case BaseItemType.HealingX25:
            case BaseItemType.PartyDamageX25:
            case BaseItemType.PartyDefenseX25:
            case BaseItemType.PartyHealingX25:
            case BaseItemType.AntiBossOgreScroll:
            case BaseItemType.AntiBossBearScroll:
            case BaseItemType.AntiBossScorpScroll:
            case BaseItemType.AntiBossMongolScroll:
            case BaseItemType.AntiBossRhinoScroll:
            case BaseItemType.AntiBossMageScroll:
            case BaseItemType.AntiMobWinterBearScroll:
            case BaseItemType.AntiMobWinterGolemScroll:
            case BaseItemType.AntiBossMammothScroll:
                isAllBuddiesItem = true;
                break;

        }

        if (isAllBuddiesItem)
        {
            foreach (var currentHero in Hero.Characters)
            {
                ItemActionOnUnit(item, currentHero.unit);
            }
        }
        else
        {
            ItemActionOnUnit(item, Hero.Unit);
        }

        // && binds tighter than ||, so in a raid every scroll is reported, while in the castle
        // only fun scrolls are; the flag passed says whether the scroll was applied to all
        // characters.
        if (AccountState.isRaid || AccountState.isCastle && itemType.IsFunScroll())
        {
            NetworkHero.Get.UseBuffItem(item, isAllBuddiesItem);
        }
    }

    /// <summary>
    /// Maps one scroll type to its buff on a single unit; types without a case, such as
    /// ReviveBuddies, do nothing here.
    /// </summary>
    public static void ItemActionOnUnit(InvGameItem item, BaseUnit unit)
    {
        // Items outside the Scroll slot are logged as an error and ignored.
        if (item == null || item.baseItem.slot != SlotType.Scroll)
        {
            Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "Using incorrent item: {0}", item.baseItemID);
            return;
        }

        BaseItemType itemType = (BaseItemType)item.baseItemID;
        switch (itemType)
        {
        // Every anti-mob and anti-boss case passes the same numbers: attack increase 1, defence
        // increase 0.5, raidScrollDuration seconds and the same StatsBonus. They differ only in
        // mob type and effect name.
        case BaseItemType.AntiMobOgreScroll:
            AntiMob(unit, new List<MobType> { MobType.Ogre }, 1, 0.5f, raidScrollDuration, 
                new StatsBonus(0, 0, 0, 0, 100000), "BuffAntimobFx");

            break;
        case BaseItemType.AntiMobScorpScroll:
            AntiMob(unit, new List<MobType> { MobType.Scorpion }, 1, 0.5f, raidScrollDuration, 
                new StatsBonus(0, 0, 0, 0, 100000), "BuffAntimobFx");
            break;
        case BaseItemType.AntiMobGolemScroll:
                AntiMob(unit, new List<MobType> { MobType.Golem }, 1, 0.5f, raidScrollDuration, 
                new StatsBonus(0, 0, 0, 0, 100000), "BuffAntimobFx");
            break;
        case BaseItemType.AntiMobRhinoScroll:
                AntiMob(unit, new List<MobType> { MobType.Rhino }, 1, 0.5f, raidScrollDuration, 
                new StatsBonus(0, 0, 0, 0, 100000), "BuffAntimobFx");
            break;
        case BaseItemType.AntiMobTreewalkerScroll:
                AntiMob(unit, new List<MobType> { MobType.TreeWalker }, 1, 0.5f, raidScrollDuration, 
                new StatsBonus(0, 0, 0, 0, 100000), "BuffAntimobFx");
            break;
        case BaseItemType.AntiBossOgreScroll:
            AntiMob(unit, new List<MobType> { MobType.OgreBoss }, 1, 0.5f, raidScrollDuration,
                new StatsBonus(0, 0, 0, 0, 100000), "BuffAntiBossFx");
            break;
        case BaseItemType.AntiBossBearScroll:
            AntiMob(unit, new List<MobType> { MobType.Bear }, 1, 0.5f, raidScrollDuration,
                new StatsBonus(0, 0, 0, 0, 100000), "BuffAntiBossFx");
            break;
        case BaseItemType.AntiBossScorpScroll:
            AntiMob(unit, new List<MobType> { MobType.ScorpionBoss }, 1, 0.5f, raidScrollDuration,
                new StatsBonus(0, 0, 0, 0, 100000), "BuffAntiBossFx");
            break;
        case BaseItemType.AntiBossMongolScroll:
            AntiMob(unit, new List<MobType> { MobType.OgreMongolBoss }, 1, 0.5f, raidScrollDuration,
                new StatsBonus(0, 0, 0, 0, 100000), "BuffAntiBossFx");
            break;
        case BaseItemType.AntiBossRhinoScroll:
            AntiMob(unit, new List<MobType> { MobType.RhinoBoss }, 1, 0.5f, raidScrollDuration,
                new StatsBonus(0, 0, 0, 0, 100000), "BuffAntiBossFx");
            break;
        case BaseItemType.AntiBossMageScroll:
            AntiMob(unit, new List<MobType> { MobType.ArchmageBoss }, 1, 0.5f, raidScrollDuration,
                new StatsBonus(0, 0, 0, 0, 100000), "BuffAntiBossFx");
            break;

		case BaseItemType.AntiMobWinterBearScroll:
			AntiMob( unit, new List<MobType> { MobType.BearWinter }, 1, 0.5f, raidScrollDuration,
				new StatsBonus( 0, 0, 0, 0, 100000 ), "BuffAntimobFx" );
			break;
		case BaseItemType.AntiMobWinterGolemScroll:
			AntiMob( unit, new List<MobType> { MobType.GolemWinter }, 1, 0.5f, raidScrollDuration,
				new StatsBonus( 0, 0, 0, 0, 100000 ), "BuffAntimobFx" );
			break;
		case BaseItemType.AntiBossMammothScroll:
			AntiMob( unit, new List<MobType> { MobType.MammothBoss }, 1, 0.5f, raidScrollDuration,
				new StatsBonus( 0, 0, 0, 0, 100000 ), "BuffAntiBossFx" );
			break;
        // Anti-dragon and anti-knight scrolls go through helpers that also record their start
        // time.
        case BaseItemType.AntiDragonScroll:

            AntiDragonScroll(unit);
            break;
        case BaseItemType.AntiDarkKnightScroll:

            AntiNazgulScroll(unit);
            break;
        case BaseItemType.DamageX10:

            Damage1(unit);
            break;
        case BaseItemType.DamageX25:

            Damage2(unit);
            break;
        case BaseItemType.PartyDamageX25:

            Damage3(unit);
            break;
        case BaseItemType.DefenseX10:

            Defence1(unit);
            break;
        case BaseItemType.DefenseX25:

            Defence2(unit);
            break;
        case BaseItemType.PartyDefenseX25:

            Defence3(unit);
            break;
        case BaseItemType.HealingX10:

            Regen1(unit);
            break;
        case BaseItemType.HealingX25:

            Regen2(unit);
            break;
        case BaseItemType.PartyHealingX25:

            Regen3(unit);
            break;
        // All three wisdom variants pass the same multiplier of 2.
        case BaseItemType.ScrollOfWisdom:
        case BaseItemType.ScrollOfWisdomX5:
        case BaseItemType.ScrollOfWisdomX10:

            Experience(unit, 2f);
            break;

        case BaseItemType.FireworkFunScroll:

            FireworkFun(unit);
            break;

        case BaseItemType.SuperSpeedFunScroll:

            SuperSonicFun(unit);
            break;
        case BaseItemType.FireFartFunScroll:

            FireFartFun(unit);
            break;
        }
    }

    /// <summary>
    /// Returns whether the scroll may be used now and shows a HUD message for each refusal; the
    /// first failing check decides which message appears.
    /// </summary>
    public static bool CanUseItem(InvGameItem item)
    {
        BaseItemType itemType = (BaseItemType)item.baseItemID;
        // Fun scrolls are allowed only in the castle while the hero is not in the "special" state,
        // and only when no fun buff is already running.
        if (itemType.IsFunScroll())
        {
            if (AccountState.isCastle && !Hero.InState("special"))
            {
                if (IsFunScrollActive())
                {
                    AlertManager.AddHUDText(Language.GetFormatted("HUDText:Notification.FunScrollInUse"));
                    return false;
                }
                return true;
            }
            AlertManager.AddHUDText(Language.Get("HUDText:Notification.ScrollRestrict"));
            return false;
        }

        // Every other scroll is refused at home or in the castle.
        if (AccountState.isHomeOrCastle)
        {
            AlertManager.AddHUDText(Language.Get("HUDText:Notification.ScrollRestrict"));
            return false;
        }

        // Revive is refused in raids. The loop leaves DeadBuddies true only when no buddy in the
        // party is dead, and then the scroll is refused because there is nobody to revive.
        if (itemType == BaseItemType.ReviveBuddies)
        {
            if (AccountState.isRaid)
            {
                AlertManager.AddHUDText(Language.Get("HUDText:Notification.ScrollRestrict"));
                return false;
            }
            bool DeadBuddies = true;
            foreach(Buddy currentBuddy in Hero.party)
            {
                if (currentBuddy.unit.IsDead)
                {
                    DeadBuddies = false;
                    break;
                }
            }
            if (DeadBuddies)
            {
                AlertManager.AddHUDText(Language.Get("HUDText:Notification.PartyAlive"));
                return false;
            }
        }

        // The anti-dragon scroll works only in the dragon arena and cannot be used again while its
        // buff is active.
        if (itemType == BaseItemType.AntiDragonScroll)
        {
            if (!AccountState.isDragonArena)
            {
                AlertManager.AddHUDText(Language.Get("HUDText:Notification.RaidScrollRestrict"));
                return false;
            }

            if (IsCurrentActiveMobScroll(MobType.DragonBoss))
            {
                // Seconds left are the duration minus the time since use: applied at 100 s and
                // checked at 112 s gives 30 - 12 = 18.
                AlertManager.AddHUDText(Language.GetFormatted("HUDText:Notification.ScrollInUse", 
                    new object[] 
                    {
                        item.name,
                        Mathf.RoundToInt(raidScrollDuration - (Time.time - startUseDragonScroll))
                    }));
                return false;
            }                    
        }

        // Same rules for the anti-dark-knight scroll, using its own arena flag and start time.
        if (itemType == BaseItemType.AntiDarkKnightScroll)
        {
            if (!AccountState.isNazgulArena)
            {
                AlertManager.AddHUDText(Language.Get("HUDText:Notification.RaidScrollRestrict"));
                return false;
            }

            if (IsCurrentActiveMobScroll(MobType.Nazgul))
            {
                AlertManager.AddHUDText(Language.GetFormatted("HUDText:Notification.ScrollInUse", 
                    new object[] 
                    {
                        item.name,
                        Mathf.RoundToInt(raidScrollDuration - (Time.time - startUseKnightScroll))
                    }));
                return false;
            }                    
        }

        // Wisdom scrolls need all of these: use within 30 seconds of mission start, mission not
        // ended, no experience buff yet, and single-player mode.
        if (itemType == BaseItemType.ScrollOfWisdom ||
            itemType == BaseItemType.ScrollOfWisdomX5 ||
            itemType == BaseItemType.ScrollOfWisdomX10)
        {
            if(Time.time - BaseGameManager.current.StartTime > 30)
            {
                AlertManager.AddHUDText(Language.Get("HUDText:Notification.ScrollExpTooLateStartTimeUse"));
                return false;
            }
            else if (BaseGameManager.current.isMisionEnded)
            {
                AlertManager.AddHUDText(Language.Get("HUDText:Notification.ScrollExpTooLateUse"));
                return false;
            }
            else if (HaveActiveBuffExperience())
            {
                AlertManager.AddHUDText(Language.Get("HUDText:Notification.ScrollExpInUse"));
                return false;
            }
            else if(!AccountState.isSinglePlayer)
            {
                AlertManager.AddHUDText(Language.Get("HUDText:Notification.ScrollRestrict"));
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Checks only the buffs on Hero.Unit, not those of other characters.
    /// </summary>
    public static bool HaveActiveBuffExperience()
    {
        foreach(var buff in Hero.Unit.activeBuffs)
        {
            if(buff is ExperienceBuff)
                return true;
        }
        return false;
    }

    /// <summary>
    /// True when the hero unit has an AntiMobBuff for the given mob type; CanUseItem uses this to
    /// block a second use while the first is active.
    /// </summary>
    public static bool IsCurrentActiveMobScroll(MobType type)
    {
        foreach(var buff in Hero.Unit.activeBuffs)
        {
            if(buff is AntiMobBuff)
            {
                AntiMobBuff currentBuff = (AntiMobBuff)buff;
                if(currentBuff.GetMobType == type)
                    return true;
            } 
        }

        return false;
    }

    /// <summary>
    /// Compares exact runtime types, so subclasses of these buff types are not matched. FireFartFun
    /// also adds a FireworkFunBuff, so it counts as active too.
    /// </summary>
    public static bool IsFunScrollActive()
    {
        System.Type[] funScrollTypes = new System.Type[] {typeof(FireworkFunBuff), typeof(SuperspeedFun)};

        foreach(var buff in Hero.Unit.activeBuffs)
        {
            for (int i = 0; i < funScrollTypes.Length; i++)
            {
                if(buff.GetType().Equals(funScrollTypes[i]))
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Adds one AntiBossBuff per listed mob type, all sharing the same values; the callers here
    /// pass a single type.
    /// </summary>
    private static void AntiMob(BaseUnit unit, List<MobType> mobTypes, float attackInrease, float defenceIncrease,
        int duration, StatsBonus bonus, string effectName)
    {
        foreach (MobType curType in mobTypes)
        {
            Buff.AddBuff(unit, new AntiBossBuff(unit, curType, attackInrease, defenceIncrease, duration, 
                effectName, null, bonus));
        }
    }

    private static void AntiDragonScroll(BaseUnit unit)
    {
        // Stored before the buff is added so CanUseItem can compute the remaining time.
        startUseDragonScroll = Time.time;
        Buff.AddBuff(unit, new AntiBossBuff(unit, MobType.DragonBoss, 4, 0.66f, raidScrollDuration,
                         "ScrollAntiDragonAuraFx", "ScrollUseAntiDragonFX" ,new StatsBonus(0, 0, 0, 0, 2500)));
    }

    private static void AntiNazgulScroll(BaseUnit unit)
    {
        startUseKnightScroll = Time.time;
        Buff.AddBuff(unit, new AntiBossBuff(unit, MobType.Nazgul, 4, 0.66f, raidScrollDuration,
                         "ScrollNazgulSfxParticles", "ScrollUseAntiNazgullFX" ,new StatsBonus(0, 0, 0, 0, 2500)));
    }

    /// <summary>
    /// Defence tiers add 25, 50 and 75 percent of base defence for 30 seconds: base def 40 gives
    /// 10, 20 and 30.
    /// </summary>
    private static void Defence1(BaseUnit unit)
    {
        Buff.AddBuff(unit, new DefenceBuff(unit, unit.BaseStats.def * 0.25f, 30));
    }

    private static void Defence2(BaseUnit unit)
    {
        Buff.AddBuff(unit, new DefenceBuff(unit, unit.BaseStats.def * 0.5f, 30));
    }

    private static void Defence3(BaseUnit unit)
    {
        Buff.AddBuff(unit, new DefenceBuff(unit, unit.BaseStats.def * 0.75f, 30));
    }

    /// <summary>
    /// Damage tiers pass 0.25, 0.5 and 0.75, each with a 30-second duration and the same effect.
    /// </summary>
    private static void Damage1(BaseUnit unit)
    {
        Buff.AddBuff(unit, new AttackBuff(unit, 0.25f, 30, "BuffAttackFx"));
    }

    private static void Damage2(BaseUnit unit)
    {
        Buff.AddBuff(unit, new AttackBuff(unit, 0.5f, 30, "BuffAttackFx"));
    }

    private static void Damage3(BaseUnit unit)
    {
        Buff.AddBuff(unit, new AttackBuff(unit, 0.75f, 30, "BuffAttackFx"));
    }

    /// <summary>
    /// Regen tiers differ only in their first value, 2.5, 5 and 7.5, each for 30 seconds.
    /// </summary>
    private static void Regen1(BaseUnit unit)
    {
        Buff.AddBuff(unit, new RegenBuff(unit, 2.5f, -1, 30, "BuffRegenFx"));
    }

    private static void Regen2(BaseUnit unit)
    {
        Buff.AddBuff(unit, new RegenBuff(unit, 5f, -1, 30, "BuffRegenFx"));
    }

    private static void Regen3(BaseUnit unit)
    {
        Buff.AddBuff(unit, new RegenBuff(unit, 7.5f, -1, 30, "BuffRegenFx"));
    }

    /// <summary>
    /// Sets the game manager's haveExperienceBuff flag as well as adding the buff, and announces
    /// the start on the HUD.
    /// </summary>
    private static void Experience(BaseUnit unit, float multiplies)
    {
        AlertManager.AddHUDText(Language.Get("HUDText:Notification.ScrollExpStartingUsage"));
        BaseGameManager.current.haveExperienceBuff = true;
        Buff.AddBuff(unit, new ExperienceBuff(unit, multiplies));
    }

    /// <summary>
    /// Fireworks last 5 seconds, offset 0.5 up from the unit.
    /// </summary>
    private static void FireworkFun(BaseUnit unit)
    {
        Buff.AddBuff(unit, new FireworkFunBuff(unit, 5f,"FunScrollCastleFireworkFx", new Vector3(0f,0.5f,0f), Vector3.zero));
    }

    private static void SuperSonicFun(BaseUnit unit)
    {
        Buff.AddBuff(unit, new SuperspeedFun(unit, 10, 2, new StatsBonus(0,0,0,0,0), "FunScrollSonicSpeedFx"));
    }

    /// <summary>
    /// Reuses FireworkFunBuff with a 10-second duration, an offset low and behind the unit, and a
    /// 180 degree turn about the y axis.
    /// </summary>
    private static void FireFartFun(BaseUnit unit)
    {
        Buff.AddBuff(unit, new FireworkFunBuff(unit, 10f, "FunScrollFireFartFx", new Vector3(0f, 0.2f, -0.15f), new Vector3(0f, 180f, 0f)));
    }

    /// <summary>
    /// Spawns a start effect, destroyed after 3 seconds, and an aura, destroyed after the given
    /// duration, both parented to the unit, and sets Hero.HasSuperPower. Only the aura goes in the
    /// returned list.
    /// </summary>
    public static List<GameObject> BossScrollAura(GameObject bossStartEffectPrefab, GameObject auraPrefab, BaseUnit unit, float duration)
    {
        List<GameObject> result = new List<GameObject>();

        GameObject effectBossStart = Object.Instantiate(bossStartEffectPrefab, unit.transform.position, Quaternion.identity) as GameObject;
        effectBossStart.transform.parent = unit.transform;
        Object.Destroy(effectBossStart.gameObject, 3f);

        GameObject aura = Object.Instantiate(auraPrefab, unit.transform.position, Quaternion.identity) as GameObject;
        aura.transform.parent = unit.transform;
        Object.Destroy(aura.gameObject, duration);
        Hero.HasSuperPower = true;
        result.Add(aura);

        return result;
    }

    /// <summary>
    /// Spawns an optional aura and an optional ground effect on the unit and returns those created,
    /// so the list may be empty.
    /// </summary>
    public static List<GameObject> BaseAbility(GameObject auraPrefab, GameObject groundEffectPrefab, BaseUnit unit, float duration)
    {
        List<GameObject> result = new List<GameObject>();
        Vector3 unitPosition = unit.transform.position;

        if (auraPrefab != null)
        {
            // The aura keeps the prefab's own height but takes the unit's x and z.
            Vector3 position = new Vector3(unitPosition.x, auraPrefab.transform.position.y,unitPosition.z);
            GameObject aura = Object.Instantiate(auraPrefab, position, Quaternion.Euler(-90, 0, 0)) as GameObject;
            aura.transform.parent = unit.transform;

            // The aura fades through a coroutine on the unit rather than a timed Destroy, so its
            // particles can stop before it disappears. The coroutine runs only while the unit's
            // object stays active.
            unit.StartCoroutine(StopAuraEffect(aura, duration));

            EffectPositionHelper help = aura.GetComponentInChildren<EffectPositionHelper>();
            if (help != null)
            {
                help.StartUpdatePosition(unit);
            }
            result.Add(aura);
        }

        if (groundEffectPrefab != null)
        {
            GameObject groundEffect = Object.Instantiate(groundEffectPrefab, unit.transform.position, Quaternion.Euler(-90, 0, 0)) as GameObject;
            groundEffect.transform.parent = unit.transform;

            // The ground effect is simply destroyed after the duration.
            Object.Destroy(groundEffect, duration);
            result.Add(groundEffect);
        }

        return result;

    }

    /// <summary>
    /// Waits the duration, stops emission on every child particle system, waits one more second for
    /// live particles to finish, then destroys the aura.
    /// </summary>
    private static IEnumerator StopAuraEffect(GameObject auraObject, float duration)
    {
        yield return new WaitForSeconds(duration);
        // Unity's null check is true for destroyed objects, so this exits if the aura was already
        // removed, for example along with its parent unit.
        if (auraObject == null)
            yield break;

        ParticleSystem[] particles = auraObject.GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem particle in particles)
        {
            particle.Stop();
            particle.enableEmission = false;
        }

        yield return new WaitForSeconds(1f);

        if (auraObject != null)
        {
            Object.Destroy(auraObject);
        }
    }
}

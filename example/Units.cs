// The units' part of their prefabs in the scene table: the clips that a unit's model plays, with the events
// that its code listens for (the engine calls OnAnimationEvent with the event's name on the model, whose
// AnimationDelegate hands it to the unit's runner), the heroes' special abilities with the values their code
// reads, and what they shoot and the effects of their blows.
using System;
using System.Collections.Generic;
using Epic.DataCommon.Types;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>A unit's three attacks: the blow, then the end that lets the next attack start.</summary>
    static readonly string[] Attacks = { "attack1 ApplyDamage AttackFinished", "attack2 ApplyDamage AttackFinished", "attack3 ApplyDamage AttackFinished" };

    /// <summary>
    /// The clips of each hero: the attacks (the archer's and the mage's make an arrow or bolt and shoot it), the
    /// level-up, and the clips of the three specials. The mage's model has four attacks, and the snow giant that
    /// he turns into its own (GiantClips).
    /// </summary>
    static string[] HeroClips(HeroType type)
    {
        List<string> clips = new List<string> { "levelUp LevelUpFinished" };
        switch (type)
        {
            case HeroType.AxeMan:
                clips.AddRange(Attacks);
                clips.Add("superattack AttackFinished");
                clips.Add("fastspecialattack StartEffect StartJump StopUpdateDirection AttackFinished");
                clips.Add("specialattack3 StartSpecial StartRoar CreateEffect SpecialFinished");
                break;
            case HeroType.SwordsMan:
                clips.AddRange(new[] { Attacks[0], "attack2 ApplyDamageWithoutKnockback ApplyDamage AttackFinished", Attacks[2] });
                clips.Add("specialattack CreateArrow ShootArrow StopUpdateDirection AttackFinished");
                clips.Add("specialattack3 StartSpecial RangeAttack SpecialFinished");
                break;
            case HeroType.Archer:
                clips.AddRange(Shooting("attack1", "attack2", "attack3", "attack_fly"));
                clips.Add("arrowsattack CreateArrow ShootArrow StopUpdateDirection AttackFinished");
                clips.Add("specialattack3 StartSpecial StartStandUp SpecialFinished");
                break;
            case HeroType.Mage:
                clips.AddRange(Shooting("attack1", "attack2", "attack3", "attack4", "special1"));
                clips.Add("special2 SpecialFinished");
                clips.Add("special3 StartSpecial RangeAttack SpecialFinished");
                // The way back from the giant.
                clips.Add("death MorphFinished");
                break;
        }
        return clips.ToArray();
    }

    /// <summary>Clips that make an arrow or bolt, shoot it, and end.</summary>
    static string[] Shooting(params string[] clips)
    {
        return Array.ConvertAll(clips, clip => clip + " CreateArrow ShootArrow AttackFinished");
    }

    /// <summary>The snow giant's clips: its rise, its three blows, and its fall back into the mage.</summary>
    static readonly string[] GiantClips =
    {
        "reincarnation MorphFinished", "giantattack1 ApplyDamage AttackFinished", "giantattack2 ApplyDamage AttackFinished",
        "giantattack3 ApplyDamage AttackFinished", "death MorphFinished"
    };

    /// <summary>
    /// Each hero's specials, in the order of their kinds (directional, escape, buff), with the values that their
    /// code reads: "name value name value ...".
    /// </summary>
    static Special[] HeroSpecials(HeroType type)
    {
        switch (type)
        {
            case HeroType.AxeMan:
                return new[]
                {
                    Ability("fastattack", AbilityType.Directional, "jumpDistance 0 damage 40 knockback 2"),
                    Ability("superattack", AbilityType.Escape, "applyDamageSec 0.5 damagePerSecond 40 knockback 1"),
                    Ability("increasedamage", AbilityType.Buff, "range 4 percentincrease 0.5 duration 10")
                };
            case HeroType.SwordsMan:
                return new[]
                {
                    Ability("shieldattack", AbilityType.Directional, "damage 40 knockback 2"),
                    Ability("inflames", AbilityType.Escape, "duration 4 accelerationRation 0.5 applyDamageSec 0.5 damagePerSecond 30 knockback 1"),
                    Ability("increasearmor", AbilityType.Buff, "range 4 percentincrease 0.2 duration 10")
                };
            case HeroType.Archer:
                return new[]
                {
                    Ability("massarrowattack", AbilityType.Directional, "arrowsCount 5 damage 30 knockback 1"),
                    Ability("flyattack", AbilityType.Escape, "duration 6"),
                    Ability("increasehpreg", AbilityType.Buff, "range 4 percentincrease 0.5 duration 10")
                };
            default:
                return new[]
                {
                    Ability("iceshards", AbilityType.Directional, "damage 40 knockback 2"),
                    Ability("giant", AbilityType.Escape, "duration 10 damage 40"),
                    Ability("increasempreg", AbilityType.Buff, "range 4 percentincrease 0.5 duration 10")
                };
        }
    }

    static Special Ability(string name, AbilityType type, string values)
    {
        Special special = new Special(name, 30);
        special.type = type;
        string[] words = values.Split(' ');
        for (int i = 0; i < words.Length; i += 2)
        {
            special.parameters.Add(new Special.Param { name = words[i], value = float.Parse(words[i + 1], System.Globalization.CultureInfo.InvariantCulture) });
        }
        return special;
    }

    /// <summary>
    /// The clips of an enemy: its attacks, and those of its specials (a raid boss's). The dragon wakes with its
    /// flight's end, flies off and lands, breathes on all, curses, and bites.
    /// </summary>
    static string[] EnemyClips(Type enemy)
    {
        List<string> clips = new List<string>(Attacks);
        if (enemy == typeof(FatNazgulBoss))
        {
            clips.Add("explosion ApplyDamage AttackFinished");
        }
        else if (enemy == typeof(SlimNazgulBoss))
        {
            clips.Add("special_melee1 ApplyDamage AttackFinished");
        }
        else if (enemy == typeof(NetworkDragonBoss))
        {
            clips.AddRange(new[]
            {
                "awakeFlightFinish AwakeFinished", "flightStart PrepareToFly FlyStarted", "flightFinish DragonLanded FlightFinished",
                "special4 AttackStarted ApplyDamage AttackFinished", "deathBuff StartDebuff AttackFinished", "specialMelee1 ApplyDamage AttackFinished"
            });
        }
        return clips.ToArray();
    }

    /// <summary>
    /// Gives the model's Animation its clips, each "name Event Event ...": a one-second clip whose events call
    /// OnAnimationEvent with their names, spread evenly over it, the last at its end.
    /// </summary>
    static void Clips(GameObject model, params string[] clips)
    {
        Animation animation = model.GetComponent<Animation>();
        foreach (string line in clips)
        {
            string[] words = line.Split(' ');
            AnimationClip clip = new AnimationClip { name = words[0] };
            for (int i = 1; i < words.Length; i++)
            {
                clip.AddEvent(new AnimationEvent { functionName = "OnAnimationEvent", stringParameter = words[i], time = clip.length * i / (words.Length - 1) });
            }
            animation.AddClip(clip, clip.name);
        }
    }

    /// <summary>
    /// What a hero shoots (the archer's arrows, the swordsman's shield, the mage's bolts) and the effects that his
    /// blows and specials make (the cracks in the ground, the axeman's spin and leap, the particles); the snow
    /// giant that the mage turns into, a model of its own clips.
    /// </summary>
    static void Kit(BaseUnit unit)
    {
        AxeMan axeMan = unit as AxeMan;
        SwordsMan swordsman = unit as SwordsMan;
        Archer archer = unit as Archer;
        Wizard mage = unit as Wizard;
        if (axeMan != null)
        {
            AxeMan3AttackEffect strike = Effect<AxeMan3AttackEffect>("AxeStrike").GetComponent<AxeMan3AttackEffect>();
            strike.axeEffect = strike.GetComponent<ParticleSystem>();
            axeMan.thirdAttackPrefab = strike.gameObject;
            axeMan.crackEffectPrefab = Effect<GroundCrackEffect>("Crack");
            AxeManEscapeAbilityEffect spin = Effect<AxeManEscapeAbilityEffect>("Spin").GetComponent<AxeManEscapeAbilityEffect>();
            spin.axeEffect = spin.GetComponent<ParticleSystem>();
            axeMan.escapeAbilityPrefab = spin.gameObject;
            AxeManFastAttackEffect leapEffect = Effect<AxeManFastAttackEffect>("Leap").GetComponent<AxeManFastAttackEffect>();
            leapEffect.axeEffect = leapEffect.GetComponent<ParticleSystem>();
            axeMan.fastAttackEffectPrefab = leapEffect.gameObject;
            BoxCollider leap = axeMan.fastAttackEffectPrefab.AddComponent<BoxCollider>();
            leap.isTrigger = true;
            leap.enabled = false;
            axeMan.thirdAbilityPrefab = Effect<ParticleSystem>("Roar");
        }
        else if (swordsman != null)
        {
            swordsman.newBulletPrefab = Shot<SwordsManBullet>("Shield");
            swordsman.groundCrackPrefab = Effect<GroundCrackEffect>("Crack");
            swordsman.burnEffectPrefab = Effect<ParticleSystem>("Flames");
        }
        else if (archer != null)
        {
            archer.newBulletPrefab = Shot<ArcherBullet>("Arrow");
            archer.specialArrowPrefab = Shot<ArcherBullet>("SpecialArrow");
            archer.dustSplashEffectPrefab = Effect<KnockForwardDustEffect>("Dust");
            archer.dustSplashEffectPrefab.AddComponent<Renderer>();
            archer.dustSplashEffectPrefab.AddComponent<Animation>();
            archer.shootEffectPrefab = Effect<ParticleSystem>("Hit");
            archer.shootMassEffectPrefab = Effect<ParticleSystem>("Nova");
            archer.thirdAbilityPrefab = Effect<ParticleSystem>("Regeneration");
        }
        else if (mage != null)
        {
            mage.newBulletPrefab = Shot<WizardBullet>("Bolt");
            mage.frostArrow = Shot<WizardBulletSpeciality>("FrostBolt");
            mage.attacksCount = 4;
            mage.giantCrackEffect = Effect<GroundCrackEffect>("Crack");
            mage.snowGiant = new GameObject("SnowGiant");
            mage.snowGiant.AddComponent<Animation>();
            mage.snowGiant.AddComponent<AnimationDelegate>();
            Clips(mage.snowGiant, GiantClips);
        }
    }

    /// <summary>An effect's prefab: its script, if it has one, and its particles (blank art).</summary>
    static GameObject Effect<T>(string name) where T : Component
    {
        GameObject effect = Root<T>(name).gameObject;
        if (effect.GetComponent<ParticleSystem>() == null)
        {
            effect.AddComponent<ParticleSystem>();
        }
        return effect;
    }

    /// <summary>A shot's prefab: the bullet's class with its trigger box, flying at ten units a second.</summary>
    static GameObject Shot<T>(string name) where T : Bullet
    {
        T bullet = Root<T>(name);
        BoxCollider box = bullet.gameObject.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.enabled = false;
        bullet.bulletCollider = box;
        bullet.speed = 10;
        return bullet.gameObject;
    }
}

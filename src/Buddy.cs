/*
 * Drives a party companion that follows the hero at an offset "home" point and picks special
 * abilities on its own. Update recomputes that home point each frame from the hero's predicted
 * position, pulls it back where the navmesh is blocked, and caches the distance to it. Awake
 * extends the inherited state machine with a "home" state and transitions, which read the home
 * point and its distance. The CheckSpecial action runs in idle and run and gathers party and enemy
 * figures for GetPreferedSpecial. SetupSpecial starts the chosen ability and stamps
 * specialCooldownTime, which CheckSpecialCooldownAndMana reads later.
 */
using System.Collections.Generic;
using UnityEngine;
using Epic.DataCommon.Types;

public class Buddy : BaseCharacter {
    private const float arrivedToHero = 1f;
    /// <summary>
    /// Seconds of unbroken idling before idleToHomeTimed may send the buddy home.
    /// </summary>
    private const float inactivityTimeToHome = 1f;
    /// <summary>
    /// Distance from home that makes idleToHome fire. Entering home or evasion sets it to
    /// minTooFarFromHero (1); entering attack or run sets it to maxTooFarFromHero (13). After a
    /// fight the buddy can idle up to 13 units from home until the timed transition pulls it back.
    /// </summary>
    private float baseTooFarFromHero;
    private Vector3 homePosition;
    /// <summary>
    /// Cached by Update. It stays 0 until the first Update runs, so no distance-based transition
    /// fires before then.
    /// </summary>
    private float homePositionDistance;
    private Vector3 homePositionOffset;
    /// <summary>
    /// Also sets the catch-up point in MoveToHomeAction: past 1.5 × 13 = 19.5 units from the hero,
    /// the agent speed is quadrupled.
    /// </summary>
    private float maxTooFarFromHero = 13f;
    private float minTooFarFromHero = 1f;
    /// <summary>
    /// home→attack and home→run may fire only while home is closer than this, so the buddy does not
    /// start fights far from its post.
    /// </summary>
    private float attackTooFarFromHero = 5f;
    /// <summary>
    /// float.MaxValue means "not idle". Time.time minus it is hugely negative, so the timed home
    /// transition cannot fire.
    /// </summary>
    private float inactivityStart = float.MaxValue;
    /// <summary>
    /// Last use time for each ability type. Awake seeds every key that CheckSpecialCooldownAndMana
    /// looks up.
    /// </summary>
    private Dictionary<AbilityType, float> specialCooldownTime = new Dictionary<AbilityType, float>();

    public Vector3 HomePositionOffset {
        get {
            return homePositionOffset;
        }
        set {
            // Recomputes home at once from the hero's current position and facing. The next Update
            // replaces it with the position based on FuturePosition.
            homePositionOffset = value;
            homePosition = Hero.Position + Hero.Unit.transform.TransformDirection(homePositionOffset);
        } 
    }

    protected override void Awake() {
        base.Awake();
        baseTooFarFromHero = minTooFarFromHero;

        // The timer restarts on each idle entry and is cleared on exit, so only continuous idling
        // counts toward the timed return.
        FiniteStateMachineList.State idle = stateMachine.GetStateByName("idle").AddEntryActions(new FiniteStateMachineList.StateAction[]{ new FiniteStateMachineList.DelegateAction(delegate() { inactivityStart = Time.time; }) })
                                           .AddExitActions(new FiniteStateMachineList.StateAction[]{ new FiniteStateMachineList.DelegateAction(delegate() { inactivityStart = float.MaxValue; }) });
        // While an Escape special runs, each tick retargets clickPosition. For an archer with
        // attackRange 10, an enemy at 8 (> 7) is the target, while an enemy at 5 makes the archer
        // hold its own spot. Other heroes head for the closest enemy. With no enemy at all, the
        // buddy moves home instead.
        stateMachine.GetStateByName("special").AddCurrentActions(new FiniteStateMachineList.StateAction[]{ new FiniteStateMachineList.DelegateAction(delegate() {
            if (unit.CurrentSpecial.type == AbilityType.Escape) {
                if (unit.enemiesCollector.ClosestUnit != null) {
                    if (unit.GetHeroType() == Epic.DataCommon.Types.HeroType.Archer) {
                        if (unit.enemiesCollector.ClosestUnitDistance > unit.attackRange * 0.7f) {
                            stateMachine["clickPosition"] = unit.enemiesCollector.ClosestUnit.transform.position;
                        } else {
                            stateMachine["clickPosition"] = unit.transform.position;
                        }
                    } else {
                        stateMachine["clickPosition"] = unit.enemiesCollector.ClosestUnit.transform.position;
                    }
                } else {
                    MoveToHomeAction().Perform();
                }
            }
        })});
        
        FiniteStateMachineList.State run = stateMachine.GetStateByName("run");
        FiniteStateMachineList.State attack = stateMachine.GetStateByName("attack");

        stateMachine.GetStateByName("special")
            .AddEntryActions(new FiniteStateMachineList.StateAction[]{ unit.SetTargetAction() })
            .AddCurrentActions(new FiniteStateMachineList.StateAction[]{ unit.RotateToTargetAction() });
        // A single action instance is shared by the entry and current lists of both idle and run.
        FiniteStateMachineList.StateAction checkSpecial = CheckSpecial();
        stateMachine.GetStateByName("idle")
            .AddEntryActions(new FiniteStateMachineList.StateAction[]{ checkSpecial })
            .AddCurrentActions(new FiniteStateMachineList.StateAction[]{ checkSpecial });
        run.AddEntryActions(new FiniteStateMachineList.StateAction[]{ checkSpecial })
           .AddCurrentActions(new FiniteStateMachineList.StateAction[]{ checkSpecial });
        
        // Evasion tightens the range to 1 and keeps steering to home every tick.
        stateMachine.GetStateByName("evasion")
            .AddEntryActions(new FiniteStateMachineList.StateAction[]{ ChangeFarFromHeroRangeAction(minTooFarFromHero) })
            .AddCurrentActions(new FiniteStateMachineList.StateAction[]{ MoveToHomeAction() });

        attack.AddEntryActions(new FiniteStateMachineList.StateAction[]{ ChangeFarFromHeroRangeAction(maxTooFarFromHero) });
        run.AddEntryActions(new FiniteStateMachineList.StateAction[]{ ChangeFarFromHeroRangeAction(maxTooFarFromHero) });


        // New states here

        FiniteStateMachineList.State home = FiniteStateMachineList.State.WithName("home").AddEntryActions(new FiniteStateMachineList.StateAction[]{ 
                                                                                                           unit.PlayRunAnimationAction(), 
                                                                                                           MoveToHomeAction(), 
                                                                                                           ChangeFarFromHeroRangeAction(minTooFarFromHero) })
                                                                                         .AddCurrentActions(new FiniteStateMachineList.StateAction[]{ MoveToHomeAction() })
                                                                                         .AddExitActions(new FiniteStateMachineList.StateAction[]{ unit.StopUnitAction(),
                                                                                                                                                   new FiniteStateMachineList.DelegateAction(delegate() { iTween.LookTo(gameObject, iTween.Hash("looktarget", HomePosition + Hero.LookDirection, "time", .1f, "axis", "y")); }) });
        
        // New transitinos here
        FiniteStateMachineList.Transition toHome1 = FiniteStateMachineList.Transition.ToState(home, "idleToHome").WithCondition(new FiniteStateMachineList.DelegateCondition(delegate() { return DistanceToHome > baseTooFarFromHero; }));
        // idleToHome fires when home is farther than baseTooFarFromHero. idleToHomeTimed needs
        // more than 1 s of idling and more than 1 unit of distance. The home state it targets
        // plays the run animation, steers home, and resets the range to 1. On exit it stops and
        // turns over 0.1 s to face along the hero's look direction.
        FiniteStateMachineList.Transition toHome2 = FiniteStateMachineList.Transition.ToState(home, "idleToHomeTimed").WithCondition(new FiniteStateMachineList.DelegateCondition(delegate() { return Time.time - inactivityStart > inactivityTimeToHome; }))
                                                                                                    .And(new FiniteStateMachineList.DelegateCondition(delegate() { return DistanceToHome > minTooFarFromHero; }));

        // Arriving at home returns to idle and stores the reached point under "lastHomePosition"
        // in the state machine.
        FiniteStateMachineList.Transition toIdle = FiniteStateMachineList.Transition.ToState(idle, "homeToIdle").WithCondition(unit.Arrived())
                                                                                                                .WithActions(new FiniteStateMachineList.StateAction[]{ new FiniteStateMachineList.DelegateAction(delegate() { stateMachine["lastHomePosition"] = HomePosition; }) });
        // Placed before idle's existing transitions.
        idle.AddTransitionsBefore(new FiniteStateMachineList.Transition[]{ toHome1, toHome2 });
        home.AddTransitionsAfter(new FiniteStateMachineList.Transition[]{ toIdle });

        // Event transition to home, raised by pushing "OnGoHome", as EvasionStop does.
        FiniteStateMachineList.Transition toHome3 = FiniteStateMachineList.TransitionEvent.ToState(home, "toHome").OnEvents(new string[]{ "OnGoHome" });
        FiniteStateMachineList.Transition toAttack = FiniteStateMachineList.Transition.ToState(attack, "homeToAttack").WithCondition(unit.InAttackRangeCondition()).And(new FiniteStateMachineList.DelegateCondition(delegate() { return DistanceToHome < attackTooFarFromHero; }));

        home.AddTransitionsAfter(new FiniteStateMachineList.Transition[]{ toAttack });

        // Leaves home to chase when an enemy is within visibleRange and home is within 5 units. It
        // sets the target on the way.
        FiniteStateMachineList.Transition toRun1 = FiniteStateMachineList.Transition.ToState(run, "homeToRun").WithCondition(new FiniteStateMachineList.DelegateCondition(() => { return unit.enemiesCollector.CheckDistance(unit.visibleRange).Test(); }))
                                                                                                                                              .And(new FiniteStateMachineList.DelegateCondition(delegate() { return DistanceToHome < attackTooFarFromHero; }))
                                                                                                                                              .WithActions(new FiniteStateMachineList.StateAction[]{ unit.SetTargetAction() });

        // Gathers the enemies in view of any party character, deduplicated by the HashSet. It sets
        // targetEnemy to the one nearest this buddy as a side effect of evaluating the condition.
        // It is true when at least one such enemy exists.
        FiniteStateMachineList.Transition toRun = FiniteStateMachineList.Transition.ToState(run, "idleToRun").WithCondition(new FiniteStateMachineList.DelegateCondition(delegate() {
            HashSet<BaseUnit> enemies = new HashSet<BaseUnit>();

            foreach (BaseCharacter character in Hero.Characters) {
                foreach (BaseUnit enemy in unit.enemiesCollector.FindEnemiesInRangeFromPosition(character.transform.position, character.unit.visibleRange)) {
                    enemies.Add(enemy);
                }
            }

            float minDinstance = float.MaxValue;
            foreach (BaseUnit enemy in enemies) {
                float distance = Vector3.Distance(unit.transform.position, enemy.transform.position);
                if (distance < minDinstance) {
                    minDinstance = distance;
                    unit.targetEnemy = enemy;
                }
            }
            return enemies.Count > 0;
        }));

        // Swaps the inherited idleToRun for the party-wide version above.
        idle.RemoveTransition("idleToRun").AddTransitionsAfter(new FiniteStateMachineList.Transition[]{ toRun });
        home.AddTransitionsAfter(new FiniteStateMachineList.Transition[]{ toRun1 });

        stateMachine.AddStates(new FiniteStateMachineList.State[]{ home }).AddEventTransitions(new FiniteStateMachineList.Transition[]{ toHome3 });

        // The conditions above read visibleRange only when evaluated, so they see this widened
        // value.
        unit.visibleRange += 2;

        // Adds the "Door1" navmesh layer to the agent's walkable mask. The & 31 keeps the shift
        // count within 0–31.
        unit.navMeshAgent.walkableMask |= 1 << (NavMesh.GetNavMeshLayerFromName("Door1") & 31);

        // Backdates each last use by one cooldown so every special is ready right away. With
        // cooldown 8 and Awake at t=2, the seed is −6, and at t=2.1 the check 2.1−8 > −6 passes.
        specialCooldownTime[AbilityType.Buff] = Time.time - unit.AbilityWithType(AbilityType.Buff).cooldown;
        specialCooldownTime[AbilityType.Directional] = Time.time -  unit.AbilityWithType(AbilityType.Directional).cooldown;
        specialCooldownTime[AbilityType.Escape] = Time.time - unit.AbilityWithType(AbilityType.Escape).cooldown;
    }

    /// <summary>
    /// Replaces the buddy with the first owned hero that is neither the main hero nor already in
    /// the party. The new unit is instantiated at the given position, keeps the old buddy's party
    /// slot index, and is saved to the account's party. It returns the new Buddy, or null when no
    /// hero qualifies.
    /// </summary>
    public static Buddy ChangeBuddy(Buddy buddy, Vector3 position) {
        foreach (HeroView view in AccountState.GetMyHeroes()) {
            if (Hero.instance.heroView.Id != view.Id && !Hero.BuddyInParty(view.Id)) {
                UIManager.Instance.RemoveHeroIcon(buddy);
                Hero.party.Remove(buddy);
                GameObject prefab = BaseGameManager.LoadPrefab(view.Type);
                GameObject real = Object.Instantiate(prefab, position, Quaternion.identity) as GameObject;
                Hero.AddPartyMember(real.GetComponent<BaseUnit>(), view, Hero.instance.heroView.GetBuddyIndex(buddy.heroView.Id));
                AccountState.UpdateHero(view);

                AccountState.CurrentHero.ChangeParty(Hero.instance.heroView.GetBuddyIndex(buddy.heroView.Id), view.Id);
                return real.GetComponent<Buddy>();
            }
        }
        return null;
    }
		
    public Vector3 HomePosition {
        get {
            return homePosition;
        } 
    }

    protected float DistanceToHome {
        get { return homePositionDistance; }
    }

    /// <summary>
    /// Ignores the requested position and always evades toward HomePosition.
    /// </summary>
    public override bool Evasion(Vector3 position) {
        return base.Evasion(HomePosition);
    }

    public override void EvasionStop() {
        // Any queued OnGoHome is cleared before a fresh one is pushed, which triggers the toHome
        // event transition.
        stateMachine.ClearEvent("OnGoHome");
        stateMachine.PushEvent("OnGoHome");
    }

    public override void Resurect() {
        // A dead buddy is moved to home before base.Resurect. The NavMeshAgent is disabled around
        // the teleport so the agent does not hold the unit at its old spot.
        if (unit.IsDead) {
            unit.navMeshAgent.enabled = false;
            transform.position = HomePosition;
            unit.navMeshAgent.enabled = true;
        }
        base.Resurect();
    }

    protected override void Update() {
        //
        //  Mode navigation a little bit workless due to different navigation radius, so we need make some additional corrections
        //
        Vector3 offset = Hero.FuturePosition + Hero.Unit.transform.TransformDirection(homePositionOffset);

        NavMeshHit hit;    

        // NavMesh.Raycast returns true when the straight path from the hero to the candidate is
        // blocked. A hit more than 0.4 from the hero becomes home. A closer hit means the side is
        // cramped, so the point mirrored to half the offset on the other side is tried, e.g.
        // offset (2,0,0) becomes (−1,0,0) in hero space. If that is also blocked within 0.3, the
        // previous home is kept.
        if (NavMesh.Raycast(Hero.FuturePosition, offset, out hit, unit.navMeshAgent.walkableMask)) {
            if (Vector3.Distance(Hero.FuturePosition, hit.position) > 0.4d) {
                offset = hit.position;
            } else {
                offset = Hero.FuturePosition + Hero.Unit.transform.TransformDirection(-0.5f * homePositionOffset);

                if (NavMesh.Raycast(Hero.FuturePosition, offset, out hit, unit.navMeshAgent.walkableMask)) { 
                    if (Vector3.Distance(Hero.FuturePosition, hit.position) > 0.3d) {
                        offset = hit.position;
                    } else {
                        offset = homePosition;
                    }
                }
            }
        }
            
        // Home and its distance are refreshed before base.Update, so whatever base.Update runs
        // this frame reads current values.
        homePosition = offset;
        homePositionDistance = Vector3.Distance(homePosition, transform.position);
        Debug.DrawLine(transform.position, offset, Color.red, 1);

        base.Update();
    }

    private bool CheckSpecialCooldownAndMana(Special special) {
        // Ready only with enough mana, a learned level above 0, and strictly more than one
        // cooldown since the last use. Used at t=10 with cooldown 8, it is ready again after t=18.
        return unit.mana >= special.ManaCost && special.level > 0 && Time.time - special.cooldown > specialCooldownTime[special.type];
    }

    public void SetupSpecial(Special special) {
        unit.Special(special);
        // Records the start time that the cooldown check compares against.
        specialCooldownTime[special.type] = Time.time;
    }

    /// <summary>
    /// Tries rules in priority order and returns the first match. Boss near: buff, then
    /// directional. Three or more enemies in attack range: escape, then directional. Archer with
    /// party health below 0.4: buff. Own health below 0.5 with a boss or at least two enemies
    /// close: escape. Five or more visible: buff. Wizard with party mana below 0.3: buff. Otherwise
    /// None. Example: health 0.45 with two attackers and no boss reaches the fourth rule and
    /// escapes if ready.
    /// </summary>
    private Epic.DataCommon.Types.AbilityType GetPreferedSpecial(float health, float minHealthInParty, float minManaInParty, bool isBossInAttackRange, int inAttackRange, int inVisibleRange) {
        bool directionSpecial = CheckSpecialCooldownAndMana(unit.AbilityWithType(AbilityType.Directional));
        bool escapeSpecial = CheckSpecialCooldownAndMana(unit.AbilityWithType(AbilityType.Escape));
        bool buffSoecial = CheckSpecialCooldownAndMana(unit.AbilityWithType(AbilityType.Buff)) && !BaseUnit.IsBuffUsed;

        if (isBossInAttackRange) {
            if (buffSoecial) {
                return Epic.DataCommon.Types.AbilityType.Buff;
            } else if (directionSpecial) {
                return Epic.DataCommon.Types.AbilityType.Directional;
            }
        }

        if (inAttackRange >= 3) {
            if (escapeSpecial) {
                return Epic.DataCommon.Types.AbilityType.Escape;
            } else if (directionSpecial) {
                return Epic.DataCommon.Types.AbilityType.Directional;
            }
        }

        if (minHealthInParty < 0.4f && unit is Archer && buffSoecial) {
            return Epic.DataCommon.Types.AbilityType.Buff;
        }

        if (health < 0.5f) {
            if (isBossInAttackRange || inAttackRange >= 2) {
                if (escapeSpecial) {
                    return Epic.DataCommon.Types.AbilityType.Escape;
                }
            }
        }

        if (inVisibleRange >= 5 && buffSoecial) {
            return Epic.DataCommon.Types.AbilityType.Buff;
        }

        if (minManaInParty < 0.3 && unit is Wizard && buffSoecial) {
            return Epic.DataCommon.Types.AbilityType.Buff;
        }

        return Epic.DataCommon.Types.AbilityType.None;
    }

    public FiniteStateMachineList.StateAction CheckSpecial() {
        return new FiniteStateMachineList.DelegateAction(delegate() {
            // No specials in the tutorial, while AccountState.isHome is set, or while a special is
            // already running.
            if (AccountState.isTutorial || AccountState.isHome || unit.InState("special")) {
                return;
            }
            List<BaseUnit> enemies = unit.enemiesCollector.FindEnemies();
            int closeEnemies = 0;
            int inAttackRangeEnemies = 0;
            //
            // Some parameters for special choosing logic
            //

            float minHealth = unit.hp / unit.BaseStats.hp;
            // Party minimums start from the hero's health and mana fractions. Every living Buddy
            // in Hero.party can lower them.
            float minHealthInParty = Hero.Unit.hp / Hero.Unit.BaseStats.hp;
            float minManaInParty = Hero.Unit.mana / Hero.Unit.BaseStats.mp;

            foreach (Buddy buddy in Hero.party) {
                if (buddy.unit.IsDead) continue;
                float health = buddy.unit.hp / buddy.unit.BaseStats.hp;
                float mana = buddy.unit.mana / buddy.unit.BaseStats.mp;
                minHealthInParty = Mathf.Min(health, minHealthInParty);
                minManaInParty = Mathf.Min(mana, minManaInParty);
            }

            bool powerfulBoss = false;

            foreach (BaseUnit enemy in enemies) {
                if (enemy.IsDead) continue;
                float distance = Vector3.Distance(enemy.transform.position, unit.transform.position);
                // Only enemies within visibleRange count as close or can raise the boss flag. The
                // attack-range count is taken separately, for every living enemy.
                if (distance < unit.visibleRange) {
                    closeEnemies++;
                    if (enemy is BaseEnemy) {
                        powerfulBoss = powerfulBoss || (enemy as BaseEnemy).IsBoss || (enemy as BaseEnemy).IsPowerfullMob;
                    }
                }
                if (distance < unit.attackRange) {
                    inAttackRangeEnemies++;
                }
            }

            Epic.DataCommon.Types.AbilityType prefered = GetPreferedSpecial(minHealth, minHealthInParty, minManaInParty, powerfulBoss, inAttackRangeEnemies, closeEnemies);
            if (prefered != Epic.DataCommon.Types.AbilityType.None) {
                // Stops running iTween animations on this object, such as the home-exit turn,
                // before the special starts.
                iTween.Stop(gameObject);
                SetupSpecial(unit.AbilityWithType(prefered));
            }
        });
    }

    private FiniteStateMachineList.StateAction MoveToHomeAction() {
        return new FiniteStateMachineList.DelegateAction(delegate() {
            Debug.DrawLine(transform.position, HomePosition);
            // Speed is multiplied only while it still equals the default, so repeated ticks do not
            // compound it. With a default of 3.5, a far buddy runs at 14 until it is within 19.5
            // units of the hero, and then it resets.
            if (Vector3.Distance(transform.position, Hero.Unit.transform.position) > maxTooFarFromHero * 1.5f) {
                if (unit.navMeshAgent.speed == defaultUnitSpeed) {
                    unit.navMeshAgent.speed *= 4;
                }
            } else {
                unit.navMeshAgent.speed = defaultUnitSpeed;
            }
            unit.SetDestinationCorrected(HomePosition);
        });
    }

    /// <summary>
    /// Builds an action that sets the distance threshold idleToHome checks against.
    /// </summary>
    private FiniteStateMachineList.StateAction ChangeFarFromHeroRangeAction(float range) {
        return new FiniteStateMachineList.DelegateAction(delegate() {
            baseTooFarFromHero = range;
        });
    }
}

/*
 * Controls the player's main hero. Awake registers the component as the one static instance and
 * adds click, loot, take, npc and levelUp states to the inherited state machine. Each Update reads
 * mouse input, raycasts into the scene and sends the result through ProcessClick or
 * ProcessDoubleClick, which store values in the state machine and push events to it. The static
 * party list and helper methods let other code reach the hero and its buddies together. Update
 * also draws off-screen arrows for enemies, party heroes and loot bags, and decays an overkill
 * meter that AddOverkillPoints fills and FinishOverkill resets. Awake must run before the static
 * accessors are used, because Position, LookDirection and the HasSuperPower getter read instance
 * without a null check.
 */
using System;
using Epic.DataCommon.Types;
using System.Collections.Generic;
using System.Collections;

using UnityEngine;

public class Hero : BaseCharacter
{
    /// <summary>
    /// Describes one frame's touch, built by HandleTouch. It holds the click classification, the
    /// hit object (set only for non-ground hits on a new press) and the world position.
    /// </summary>
    private class TouchInfo
    {
        public ClickType type;
        public GameObject  gameObject;
        public Vector3     position;
    }

    /// <summary>
    /// UpdateClick means the button is held with no new press, and NewClick marks the frame the
    /// button went down. HandleTouch sets the other four from the layer of the hit collider, and
    /// only on a new press.
    /// </summary>
    private enum ClickType
    {
        UpdateClick,
        NewClick,
        DestructableObject,
        NPC,
        Hero,
        ProfileIcon
    }

    /// <summary>
    /// Its state is static, so every Hero shares one pending-click timer. RegisterClick returns
    /// true when a click lands within 0.3 seconds and 60 screen pixels of the last registered
    /// click. Example: a click at (100,100) at t=5.0 and then one at (130,120) at t=5.2 are about
    /// 36 pixels apart after 0.2 seconds, so the second returns true and the state resets.
    /// </summary>
    private class DoubleClickRecognission
    {
        /// <summary>
        /// -1 means no click is pending. Time.time minus -1 is always at least 1, which exceeds
        /// 0.3, so no click can match the sentinel.
        /// </summary>
        private static float _doubleClickStart = -1;
        private static Vector2 _doubleClickPosition = new Vector2(-1, -1);

        public static bool RegisterClick(Vector2 position)
        {
            // Both the time window and the distance must hold. A match consumes the pair, so three
            // quick clicks in one spot give false, true, false.
            if (Time.time - _doubleClickStart < 0.3f && Vector2.Distance(_doubleClickPosition, position) < 60) 
            {
                Reset();
                return true;
            }

            // A click that does not match becomes the new first click of a possible pair.
            _doubleClickStart = Time.time;
            _doubleClickPosition = position;
            return false;
        }

        public static void Reset()
        {
            _doubleClickPosition = new Vector2(-1, -1);
            _doubleClickStart = -1;
        }
    }

    
    /// <summary>
    /// When the hero walks to an NPC, it stops this many world units short of the NPC's position.
    /// </summary>
    private const float allowedDistanceToNPC = 1f;

    /// <summary>
    /// These layer numbers build the raycast mask in HandleTouch and classify what was hit, so they
    /// must match the scene's layer setup.
    /// </summary>
    private const int groundLayer = 8;
    private const int heroLayer = 10;
    private const int destructableObjectsLayer = 13;
    private const int npcLayer = 17;
    private const int profileIconLayer = 20;
    
    [HideInInspector]
    public HUDText hudText;
    
    /// <summary>
    /// When true, a held button reports a touch every frame and double taps are checked on release.
    /// When false, only the press frame counts and double taps are checked on press.
    /// </summary>
    public bool enableHoldUpdate = true;
    public bool enableDoubleTap = true;
    
    private   GameObject _hudTextPrefab;
    private   GameObject _singleTap;
    private   GameObject _doubleTap;

    /// <summary>
    /// FuturePosition returns this while in the evasion or click state. Evasion sets it, and so
    /// does each tick of the click state.
    /// </summary>
    private Vector3 _futurePosition;
    private GameObject _reviveAttack;

    /// <summary>
    /// Set in Awake and cleared in OnDestroy.
    /// </summary>
    public static Hero instance;
    /// <summary>
    /// Buddies are kept in slot order. Party index i uses HUD icon slot i+1, because slot 0 belongs
    /// to the main hero.
    /// </summary>
    public static List<Buddy> party = new List<Buddy>();
    /// <summary>
    /// When true, a click during the special state only records its position and starts no movement
    /// or interaction.
    /// </summary>
    public static bool disableClickInSpecial = true;

    public static Vector3    Position { get { return instance.transform.position; } }
    public static Vector3    LookDirection { get { return instance.transform.forward; } }
    /// <summary>
    /// Unlike Position and LookDirection, this returns null when there is no hero instead of
    /// throwing.
    /// </summary>
    public static BaseUnit   Unit { get { return instance == null ? null : instance.unit; } }
    /// <summary>
    /// The setter ignores writes when there is no hero, but the getter still dereferences instance.
    /// </summary>
    public static bool       HasSuperPower { get { return instance.hasSuperPower; } set { if (instance != null) instance.hasSuperPower = value; } }

    /// <summary>
    /// Home offsets per party slot. AddPartyMember indexes this array directly, so only indices 0
    /// and 1 are valid.
    /// </summary>
    private static Vector3[] offsets = { new Vector3(1, 0, -1), new Vector3(-1, 0, -1) };

    public bool isOutOfCombat = true;

    /// <summary>
    /// Set once the meter reaches the floor. While set it blocks both new points and decay, until
    /// FinishOverkill clears it.
    /// </summary>
    private bool   overkillingPaused = false;
    private bool   hasSuperPower = false;
    private float  overkillProgress = 0;
    /// <summary>
    /// Overkill threshold, piecewise linear by level. Level 10 gives 1500+10*300=4500, level 11
    /// jumps to 12000, level 20 gives 12000+9*1350=24150, level 30 gives 30000+9*4500=70500, and
    /// level 35 gives 80000+4*10000=120000.
    /// </summary>
    private float  OverKillFloor
    {
        get
        {   if (unit.level < 11)
            {
                return 1500 + unit.level * 300;
            }
            else if (unit.level < 21)
            {
                return 12000 + (unit.level - 11) * 1350;
            }
            else if (unit.level < 31)
            {
                return 30000 + (unit.level - 21) * 4500;
            }
            else
            {
                return 80000 + (unit.level - 31) * 10000;
            }
        }
    }
    /// <summary>
    /// Time of the last points added. Update starts decaying the meter 3 seconds after this.
    /// </summary>
    private float  overkillLastHit = 0;

    /// <summary>
    /// Checks the main hero first, then party members in list order, and returns the first unit
    /// whose hero type matches. Returns null if none match. Unit must be non-null, since its type
    /// is read without a check.
    /// </summary>
    public static BaseUnit GetUnitForType(HeroType t)
    {
        if (Unit.GetHeroType() == t)
        {
            return Unit;
        }
        foreach (Buddy b in party)
        {
            if (b.unit.GetHeroType() == t)
            {
                return b.unit;
            }
        }
        return null;
    }

    /// <summary>
    /// While the hero moves from a click or an evasion, this returns the destination rather than
    /// the current position, so callers can aim ahead of the hero.
    /// </summary>
    public static Vector3 FuturePosition { get { return (Unit.InState("evasion") || Unit.InState("click")) ? 
            instance._futurePosition : Position;} }

    public static bool Is(BaseUnit unit)
    {
        return instance != null && Unit == unit;
    }

 
    /// <summary>
    /// Attaches a Buddy to the unit's GameObject, configures it from the view, gives it the slot
    /// offset and HUD icon slot index+1, and inserts it at index. Insert shifts any later members,
    /// but their offsets and icon slots are not updated.
    /// </summary>
    public static void AddPartyMember(BaseUnit unit, HeroView view, int index)
    {
        Buddy buddy = unit.gameObject.AddComponent<Buddy>();
        buddy.ProcessHeroView(view);
        buddy.HomePositionOffset = offsets[index];
        buddy.statsManager = UIManager.Instance.AddHeroIcon(buddy, index + 1);
        party.Insert(index, buddy);
    }

    /// <summary>
    /// Returns the party members whose hero view belongs to another account than the current one,
    /// as a new list.
    /// </summary>
    public static List<Buddy> HiredBuddies()
    {
        List<Buddy> buddies = new List<Buddy>();
        foreach( Buddy b in party ) {
            if( b.heroView.AccountId != AccountState.Id )
                buddies.Add( b );
        }
        return buddies;
    }
    
    /// <summary>
    /// Unity calls Awake when AddComponent runs on an active object, so instance is already this
    /// hero when the static Unit is read further down.
    /// </summary>
    public static void SetHero(BaseUnit unit, HeroView view)
    {
        Hero hero = unit.gameObject.AddComponent<Hero>();
        hero.ProcessHeroView(view);

        // Enables the hero's "OnlyLight" child and points it at the weapon's parent transform.
        // OnDestroy disables the same child again.
        GameObject light = unit.transform.FindChild("OnlyLight").gameObject;
        light.SetActive(true);
        light.GetComponent<MainHeroLight>().lightTarget = unit.weapon.transform.parent;
        FlurryAnalytics.Instance().SetUserId(view.AccountId.ToString());
       
        hero.statsManager = UIManager.Instance.AddHeroIcon(hero, 0);
        UIManager.TheMainUI.SetSpecials(Unit.specials);
        
        Logger.WriteInfo(LevelType.ACTION, LogOperation.NONE, "Hero base stats: {0}; inventory stats: {1}", unit.BaseStats, unit.InventoryStats);
    }
    
    /// <summary>
    /// Teleports every living buddy to its home position. Dead buddies stay where they are.
    /// </summary>
    public static void ForceHomePosition()
    {
        foreach (Buddy buddy in party)
        {
            if (buddy.unit.IsDead)
            {
                continue;
            }
            buddy.transform.position = buddy.HomePosition;
        }
    }
    
    /// <summary>
    /// Matches on the buddy's hero view Id, not on the account id used by HiredBuddies.
    /// </summary>
    public static bool BuddyInParty(long id)
    {
        foreach (Buddy buddy in party)
        {
            if (buddy.heroView.Id == id)
            {
                return true;
            }
        }
        return false;
    }
    
    /// <summary>
    /// Evaluated lazily: the main hero comes first if present, then the party in order. Changing
    /// party while a caller enumerates this makes the List enumerator throw.
    /// </summary>
    public static IEnumerable<BaseCharacter> Characters
    {
        get
        {
            if (instance != null)
            {
                yield return instance;
            }
            foreach (Buddy buddy in party)
            {
                yield return buddy;
            }
        }
    }

    /// <summary>
    /// Returns false rather than throwing when no hero unit exists.
    /// </summary>
    public static bool InState(string name)
    {
        return Unit != null && Unit.InState(name);
    }

    /// <summary>
    /// base.Awake runs before any states are looked up or added to stateMachine.
    /// </summary>
    protected override void Awake ()
    {
        base.Awake();
        // A second hero only logs an error and then replaces the static instance.
        if (instance != null)
        {
            Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "Two main heroes on scene.");
        }

        instance = this;
        // Both subscriptions are removed again in OnDestroy.
        DelegateNotificationCenter.DefaultCenter.AddObserver(OnEnemyDeath, "OnEnemyDeath");
        unit.animationRunner.onAnimationEvent += OnAnimationEvent;


        // These three states already exist in the inherited machine. The new transitions below
        // target them.
        FiniteStateMachineList.State idle = stateMachine.GetStateByName("idle");
        FiniteStateMachineList.State attack = stateMachine.GetStateByName("attack");
        FiniteStateMachineList.State forced = stateMachine.GetStateByName("forced");
        // Loot state: plays the run animation toward destructableObjPosition and stops the unit on
        // exit.
        FiniteStateMachineList.State deltaLoot = FiniteStateMachineList.State.WithName("loot").AddEntryActions(unit.PlayRunAnimationAction(), unit.MoveToAction("destructableObjPosition")).AddExitActions(unit.StopUnitAction());
        // Take state: faces the destructable object and plays the first attack animation. The
        // animation's ApplyDamage event then breaks the object in OnAnimationEvent.
        FiniteStateMachineList.State deltaTake = FiniteStateMachineList.State.WithName("take", "OnAttackFinished").AddEntryActions(new FiniteStateMachineList.DelegateAction(() =>
                                                                                                                                                                         {
                                                                                                                                                                             unit.PlayAnimation(unit.animationRunner.attackAnimationName + "1");
                                                                                                                                                                             unit.LookAtObject("destructableObj");
                                                                                                                                                                         }));
        // Loot switches to take once the unit arrives at the computed stand-off point.
        FiniteStateMachineList.Transition deltaLootToTake = FiniteStateMachineList.Transition.ToState(deltaTake, "lootToTake").WithCondition(unit.Arrived());
        // ProcessClick pushes ToLoot and ToTake. Any state can enter these through event
        // transitions.
        FiniteStateMachineList.Transition deltaToLoot = FiniteStateMachineList.TransitionEvent.ToState(deltaLoot, "toLoot").OnEvents("ToLoot");
        FiniteStateMachineList.Transition deltaToTake = FiniteStateMachineList.TransitionEvent.ToState(deltaTake, "toTake").OnEvents("ToTake");
        deltaLoot.AddTransitionsAfter(deltaLootToTake);

        // The move action also runs as a current action each tick, so a held button that keeps
        // updating clickPosition steers the hero. The navmesh destination is copied into
        // _futurePosition each tick.
        FiniteStateMachineList.State deltaClick = FiniteStateMachineList.State.WithName("click").AddEntryActions(unit.PlayRunAnimationAction(), unit.MoveToAction("clickPosition")).AddCurrentActions(unit.MoveToAction("clickPosition"),
            new FiniteStateMachineList.DelegateAction(() => { _futurePosition = unit.navMeshAgent.destination; })).AddExitActions(unit.StopUnitAction());
        // Listed before clickToIdle, so a click that brings an attack target into range wins over
        // simply arriving.
        FiniteStateMachineList.Transition deltaClickToAttack = FiniteStateMachineList.Transition.ToState(attack, "clickToAttack").WithCondition(unit.InAttackRangeCondition("clickPosition")).WithActions(unit.SetTargetAction());
        FiniteStateMachineList.Transition deltaClickToIdle = FiniteStateMachineList.Transition.ToState(idle, "clickToIdle").WithCondition(unit.Arrived());

        // The condition closure below captures and updates this local, which throttles clicks
        // during attacks.
        float lastTransitionTime = Time.time;
        // Outside attack, OnClick always enters click. During attack it is accepted only if more
        // than 1 second has passed since the last accepted click, and then attack moves on
        // cyclically: with attacksCount 3, attack 3 becomes (3%3)+1=1 and attack 1 becomes 2.
        FiniteStateMachineList.Transition deltaToClick = FiniteStateMachineList.TransitionEvent.ToState(deltaClick, "toClick").OnEvents("OnClick").And(new FiniteStateMachineList.DelegateCondition(() =>
                                                                                                                                                                                               {
                                                                                                                                                                                                   if (!InState("attack") || Time.time - lastTransitionTime > 1)
                                                                                                                                                                                                   {
                                                                                                                                                                                                       if (InState("attack"))
                                                                                                                                                                                                       {
                                                                                                                                                                                                           unit.attack = (unit.attack % unit.attacksCount) + 1;
                                                                                                                                                                                                       }
                                                                                                                                                                                                       lastTransitionTime = Time.time;
                                                                                                                                                                                                       return true;
                                                                                                                                                                                                   }
                                                                                                                                                                                                   return false;
                                                                                                                                                                                               }));
        deltaClick.AddTransitionsAfter(deltaClickToAttack, deltaClickToIdle);

        // On arrival at an NPC, the hero switches to forced and ShowScreen opens the NPC's screen.
        FiniteStateMachineList.Transition deltaClickNpcToFroced = FiniteStateMachineList.Transition.ToState(forced, "npcToForced").WithCondition(unit.Arrived()).
                                                                  WithActions(new FiniteStateMachineList.DelegateAction(ShowScreen));
        FiniteStateMachineList.State deltaNpc = FiniteStateMachineList.State.WithName("npc").AddEntryActions(unit.PlayRunAnimationAction(), unit.MoveToAction("npcPosition")).AddExitActions(unit.StopUnitAction()).AddTransitionsAfter(deltaClickNpcToFroced);
        FiniteStateMachineList.Transition deltaToNpc = FiniteStateMachineList.TransitionEvent.ToState(deltaNpc, "toNPC").OnEvents("ToNPC");

        // Level-up state: stops the unit, faces the camera, plays the sound and sets the analytics
        // area to the two-digit level, for example "07". Without a levelUp animation it pushes
        // OnLevelUpFinished at once, so the state does not stall.
        FiniteStateMachineList.State doLevUp = FiniteStateMachineList.State.WithName("levelUp").AddEntryActions(unit.StopUnitAction(), 
            new FiniteStateMachineList.DelegateAction(() => {
                unit.transform.LookAt(Camera.main.transform.position);
                EffectsManager.instance.PlaySFX("LevelUpSFX");
                GA.SettingsGA.SetCustomArea(unit.level.ToString("00"));
                if(unit.animationRunner.HasAnimation("levelUp")) {
                    unit.PlayAnimation ("levelUp");
                }
                else {
                    stateMachine.PushEvent("OnLevelUpFinished");
                }
            }));
        // OnLevelUpStart enters levelUp from any state. OnLevelUpFinished comes from this state or
        // from the LevelUpFinished animation event.
        FiniteStateMachineList.Transition toDoLevUp = FiniteStateMachineList.TransitionEvent.ToState(doLevUp, "toLevelUp").OnEvents("OnLevelUpStart");

        FiniteStateMachineList.Transition toIdleAfterLevelUp = FiniteStateMachineList.TransitionEvent.ToState(idle, "toIdleAfterLevelUp").OnEvents("OnLevelUpFinished");

        // Idle loses its inherited run transition, so the hero's movement starts through the
        // click, loot and npc states.
        idle.RemoveTransition("idleToRun");
        stateMachine.AddStates(deltaClick, deltaLoot, deltaTake, deltaNpc, doLevUp).AddEventTransitions(deltaToClick, deltaToLoot, deltaToTake, deltaToNpc, toDoLevUp, toIdleAfterLevelUp);
        
        // Prefabs for the tap markers and the revive effect. Resources.Load returns null if an
        // asset is not found.
        _singleTap = Resources.Load("TargetPointer") as GameObject;
        _doubleTap = Resources.Load("TargetGroup") as GameObject;
        _reviveAttack = Resources.Load("ReviveEffect") as GameObject;
    }

    /// <summary>
    /// A panLevel of 0 makes the hero's audio source play as 2D sound, with no positional panning.
    /// </summary>
    void Start()
    {
        AudioSource audio = GetComponentInChildren<AudioSource>();
        if (audio != null)
        {
            audio.panLevel = 0;
        }
    }

    /// <summary>
    /// Undoes Awake: turns the light off, removes both subscriptions and removes four event
    /// transitions by the names given in Awake.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
        unit.transform.FindChild("OnlyLight").gameObject.SetActive(false);
        DelegateNotificationCenter.DefaultCenter.RemoveObserver("OnEnemyDeath", OnEnemyDeath);
        unit.animationRunner.onAnimationEvent -= OnAnimationEvent;
        stateMachine.RemoveTransitionEvent("toClick");
        stateMachine.RemoveTransitionEvent("toLoot");
        stateMachine.RemoveTransitionEvent("toTake");
        stateMachine.RemoveTransitionEvent("toNPC");
        instance = null;
    }

    /// <summary>
    /// Posts ShowBlood only when the dead enemy's state machine records this hero's unit as its
    /// killer.
    /// </summary>
    private void OnEnemyDeath(NotificationCenter.Notification notification)
    {
        var enemy = (BaseUnit)notification.sender;
        if (enemy.stateMachine["killer"] != null && (BaseUnit)enemy.stateMachine["killer"] == unit)
        {
            DelegateNotificationCenter.DefaultCenter.PostNotification(this, "ShowBlood");
        }
    }

    /// <summary>
    /// Shows the fury tutorial only once, because it is marked passed right after showing.
    /// </summary>
    private void ShowOverkillTutorial()
    {
        if (!TutorialScroll.IsTutorialPassed(ScrollTutorials.Fury))
        {
            UIManager.ShowTutorial("Tutorial:Fury.Title", "Tutorial:Fury.Text", "tutorial_fury");
            TutorialScroll.MarkTutorialPassed(ScrollTutorials.Fury);
        }
    }

    /// <summary>
    /// Started by name from AddOverkillPoints. It waits for the end of the frame, runs the time
    /// scale at 0.5 with a fury notification for slowMoTime, then grants super power and restores
    /// normal speed.
    /// </summary>
    private IEnumerator OverkillEffects()
    {
        yield return new WaitForEndOfFrame();

        ShowOverkillTutorial();

        float slowMoTime = 1f;
        TimeScaleManager.SetScale(0.5f);
        UIManager.Instance.ShowNotification(Language.Get("General.Fury"), slowMoTime, 0);

        yield return new WaitForSeconds(slowMoTime);

        hasSuperPower = true;

        TimeScaleManager.SetScale(1f);
    }

    /// <summary>
    /// Three independent checks on each animation event. One event can break an object and shake
    /// the camera in the same call.
    /// </summary>
    private void OnAnimationEvent(string eventName)
    {
        if (InState("take") && eventName == "ApplyDamage" && stateMachine["destructableObj"] != null)
        {
            var dObj = ((GameObject)stateMachine["destructableObj"]).GetComponent<DestructableObject>();
            dObj.CrashObject();

            stateMachine["destructableObj"] = null;
        }
        
        if (eventName == "ApplyDamage" || eventName == "ShootArrow")
        {
            // Only the third attack in the cycle shakes the camera, and never during special.
            if (unit.attack == 3 && !InState("special"))
            {
                Camera.main.GetComponent<CameraFollowTargets>().ShakeCamera(0.4f, 0.2f);
            }
        }

        if (eventName.Equals("LevelUpFinished")) {
            stateMachine.PushEvent("OnLevelUpFinished");
        }
    }

    /// <summary>
    /// Tolerates no selection. If the selected object has no ProfileIcon, it returns early and the
    /// selection is kept.
    /// </summary>
    void HideIcon()
    {
        if ((GameObject)stateMachine["selectedHero"] == null)
        {
            return;
        }
        
        var icon = ((GameObject)stateMachine["selectedHero"]).GetComponent<ProfileIcon>();
        if (icon == null)
        {
            return;
        }
        
        icon.HideProfileIcon();
        stateMachine["selectedHero"] = null;
    }

    /// <summary>
    /// Routes a classified touch. The branches are checked in order: destructable object, NPC,
    /// hero, profile icon, then ground movement. Each branch starts movement or interaction by
    /// pushing a state machine event.
    /// </summary>
    private void ProcessClick(TouchInfo touchInfo)
    {
        var position = touchInfo.position;

        // A click during evasion first stops every buddy's evasion.
        if (InState("evasion"))
        {
            foreach (var b in party)
            {
                b.EvasionStop();
            }
        }
        // Position and time are recorded before any branch, including the early return for
        // special.
        stateMachine["clickPosition"] = position;
        stateMachine["clickTime"] = Time.time;


        // In special with clicks disabled, only the forced position is kept as the click target,
        // and only if an OnForcePosition event is pending and one was stored.
        if (InState("special") && disableClickInSpecial)
        {
            if (stateMachine.HasEvent("OnForcePosition") && stateMachine["lastForcedPosition"] != null)
            {
                stateMachine["clickPosition"] = stateMachine["lastForcedPosition"];
            }
            return;
        }

        // The hero stops at 80% of its attack range from the object. Example: attackRange 2 gives
        // min 1.6, so with the object 5 units away the new position is 3.4 units toward it. If no
        // complete navmesh path reaches that point, nothing is pushed.
        if (touchInfo.type == ClickType.DestructableObject && !InState("loot") && !InState("take"))
        {
            stateMachine["destructableObj"] = touchInfo.gameObject;

            var moveDirection = position - transform.position;
            var distance = moveDirection.magnitude;
            var min = unit.attackRange * 0.8f;

            if (distance > min)
            {
                var newPosition = moveDirection * (distance - min) / distance + transform.position;
                var path = new NavMeshPath();
                if (unit.navMeshAgent.CalculatePath(newPosition, path) && path.status == NavMeshPathStatus.PathComplete)
                {
                    stateMachine.PushEvent("ToLoot", "destructableObjPosition", newPosition);
                }
            }
            else
            {
                stateMachine.PushEvent("ToTake");
            }

        }

        else if (touchInfo.type == ClickType.NPC && !InState("npc") && !InState("special"))
        {
            stateMachine["npc"] = touchInfo.gameObject;

            var npcData = touchInfo.gameObject.GetComponent<NPC>();
            if (npcData.useNPCScreen)
            {
                stateMachine["screenName"] = NPC.ScreenNames.NPCScreen;
            }
            else
            {
                stateMachine["screenName"] = npcData.screenName;
            }

            npcData.SetTarget();

            var distance = Vector3.Distance(position, transform.position);

            if (distance > allowedDistanceToNPC)
            {
                // Lerp with t=1/distance gives the point 1 unit from the NPC toward the hero.
                // Example: at distance 4, t=0.25.
                stateMachine["npcPosition"] = Vector3.Lerp(position, transform.position, allowedDistanceToNPC / distance);
                stateMachine.PushEvent("ToNPC");
            }
            else
            {
                ShowScreen();
            }

        }
        else if (touchInfo.type == ClickType.Hero)
        {
            if (AccountState.isHomeOrCastle)
            {
                touchInfo.gameObject.GetComponent<ProfileIcon>().ShowProfileIcon();

                if ((GameObject)stateMachine["selectedHero"] != touchInfo.gameObject)
                {
                    if (stateMachine["selectedHero"] != null)
                    {
                        HideIcon();
                    }
                    stateMachine["selectedHero"] = touchInfo.gameObject;
                }
                else
                {
                    HideIcon();
                }
            }
        }
        else if (touchInfo.type == ClickType.ProfileIcon)
        {
            if (stateMachine["selectedHero"] != null)
            {
                // This local shadows the unit field, so the main hero is reached through this.unit
                // below.
                var unit = ((GameObject)stateMachine["selectedHero"]).GetComponent<BaseUnit>();

                if (unit != null)
                {
                    UIManager.Instance.ShowProfile(unit);

                    this.unit.ForceCurrentPosition();
                }

                HideIcon();
            }
        }

        else if (!InState("click"))
        {
            // A fresh press always counts, while a held button counts only from idle with no hero
            // selected.
            if (touchInfo.type == ClickType.NewClick || (InState("idle") && stateMachine["selectedHero"] == null))
            {
                var clickPosition = unit.CorrectDestination(position);
                var distance = Vector3.Distance(transform.position, clickPosition);
                // Targets within 0.5 units after correction are ignored. Clearing before pushing
                // leaves only one OnClick queued.
                if (distance > 0.5f)
                {
                    stateMachine.ClearEvent("OnClick");
                    stateMachine.PushEvent("OnClick");
                }
            }
        }
    }

    /// <summary>
    /// When evasion starts, the queued OnClick and the delayed single-tap marker are cancelled, the
    /// double-tap marker is shown and every buddy evades to the same point. Otherwise the tap is
    /// handled as a single click.
    /// </summary>
    private void ProcessDoubleClick(TouchInfo touchInfo)
    {
        var position = touchInfo.position;
        if (Evasion(position)) 
        {
            stateMachine.ClearEvent("OnClick");
            CancelInvoke("StartSingleTap");
            StartDoubleTap(position);
            foreach (var b in party)
            {
                b.Evasion(position);
            }
        }
        else
        {
            ProcessClick(touchInfo);
        }
    }


    /// <summary>
    /// Touch input is ignored while forced, dead, holding or levelling up. The potion counts,
    /// arrows and overkill decay update every frame regardless.
    /// </summary>
    protected override void Update()
    {
        base.Update();

        if (!InState("forced") && !unit.IsDead && !InState("hold") && !InState("levelUp"))
        {
            HandleTouch();
        }

        UIManager.TheMainUI.SetHealthPotionsCount((int)AccountState.HealthPotions);
        UIManager.TheMainUI.SetManaPotionsCount((int)AccountState.ManaPotions);

        // The HUD root is created if missing. All arrows are hidden and then shown again only for
        // targets still off screen this frame.
        if (HUDRoot.instance == null)
        {
            UIManager.AddHUDRoot();
        }
        HUDRoot.instance.HideAllArrows();

        foreach (var unit in BaseUnit.all)
        {
            if (unit.IsDead || Hero.Is(unit))
            {
                continue;
            }

            if (unit is BaseEnemy && HUDRoot.instance.isAvailableEnemyArrow)
            {
                CheckOutscreenUnit(unit.transform.position, false, false);
            }

            if (unit.type == UnitType.Hero || unit.type == UnitType.NetworkHero)
            {
                if (HUDRoot.instance.isAvailablePartyArrow)
                {
                    CheckOutscreenUnit(unit.transform.position, true, false);
                }
            }
        }

        foreach (var lootBag in LootGenerator.all)
        {
            if (HUDRoot.instance.isAvailableLootArrow)
            {
                CheckOutscreenUnit(lootBag.transform.position, false, true);
            }
        }

        // The meter decays only after 3 seconds without new points.
        if(Time.time - overkillLastHit > 3f)
            DecayOverkill(Time.deltaTime);
    }

    /// <summary>
    /// Points behind the camera have a negative viewport z. Multiplying x and y by its sign flips
    /// them so the arrow still points the right way. The diagonals y=x and y=1-x divide the
    /// off-screen area into four sides. Example: (1.4, 0.5) fails the first three tests and falls
    /// on Right.
    /// </summary>
    private void CheckOutscreenUnit(Vector3 position, bool isPartyUnit, bool isLootArrow)
    {
        var viewPortPos = Camera.main.WorldToViewportPoint(position);
        viewPortPos = new Vector3(viewPortPos.x * Mathf.Sign(viewPortPos.z), viewPortPos.y * Mathf.Sign(viewPortPos.z), 0);

        var x = viewPortPos.x;
        var y = viewPortPos.y;

        if (x < 0 || x > 1 || y < 0 || y > 1)
        {
            if (y <= x && y <= 1 - x)
            {
                ShowOutscreenArrow(HUDRoot.Side.Bottom, viewPortPos, isPartyUnit, isLootArrow);
            }
            else if (y > x && y > 1 - x)
            {
                ShowOutscreenArrow(HUDRoot.Side.Top, viewPortPos, isPartyUnit, isLootArrow);
            }
            else if (y > x && y <= 1 - x)
            {
                ShowOutscreenArrow(HUDRoot.Side.Left, viewPortPos, isPartyUnit, isLootArrow);
            }
            else if (y <= x && y > 1 - x)
            {
                ShowOutscreenArrow(HUDRoot.Side.Right, viewPortPos, isPartyUnit, isLootArrow);
            }
        }
    }

    /// <summary>
    /// Recenters the viewport to run from -0.5 to 0.5 and scales the ratio of the side-parallel
    /// offset to the perpendicular one by 0.5. Example: Top at (0.75, 1.5) becomes (0.25, 1.0),
    /// giving 0.125. Right at (1.4, 0.5) gives 0.
    /// </summary>
    private void ShowOutscreenArrow(HUDRoot.Side side, Vector3 viewPortPos, bool isPartyUnit, bool isLootArrow)
    {
        var angle = 0f;
        viewPortPos = new Vector3(viewPortPos.x - 0.5f, viewPortPos.y - 0.5f, 0);
        switch (side)
        {
            case HUDRoot.Side.Top:
                angle = viewPortPos.x / viewPortPos.y * 0.5f;
                break;
            case HUDRoot.Side.Bottom:
                angle = viewPortPos.x / viewPortPos.y * -0.5f;
                break;
            case HUDRoot.Side.Left:
                angle = viewPortPos.y / viewPortPos.x * -0.5f;
                break;
            case HUDRoot.Side.Right:
                angle = viewPortPos.y / viewPortPos.x * 0.5f;
                break;
        }

        HUDRoot.instance.ShowArrow(side, angle, isPartyUnit, isLootArrow);
    }

    /// <summary>
    /// The target is stored before the base call, so FuturePosition reports it as soon as evasion
    /// is in progress.
    /// </summary>
    public override bool Evasion(Vector3 position)
    {
        _futurePosition = position;
        return base.Evasion(position);
    }

    protected override void GotHit()
    {
        base.GotHit();
        DelegateNotificationCenter.DefaultCenter.PostNotification (this, "OnMainHeroDamage");
    }

    /// <summary>
    /// Reads screenName and npc as stored by ProcessClick. A weapon-upgrade NPC with the craft
    /// tutorial available skips every screen branch, and the tutorial starts only after the forced
    /// position and rotation are cleared.
    /// </summary>
    private void ShowScreen()
    {
        unit.LookAtObject("npc");

        NPC.ScreenNames screenName = (NPC.ScreenNames)((int)stateMachine["screenName"]);
        NPC npc = ((GameObject)stateMachine["npc"]).GetComponent<NPC>();
        bool startCraftTutorial = npc.npcType == NpcType.WeaponUpgrade && CraftTutorialScript.CanStart;
        if (!startCraftTutorial)
        {
            if (npc.haveSpecialAction)
            {
                npc.NpcAction();
            }
            else if (screenName == NPC.ScreenNames.NPCScreen)
            {
                ScreenController.LoadScreen(screenName, npc);
            }
            else if (npc.npcType == NpcType.Message)
            {
                npc.GetComponent<ShowTutorialMessage>().Show();
            }
            else
            {
                ScreenController.LoadScreen(screenName);
            }
        }
        
        stateMachine["forcedPosition"] = null;
        stateMachine["forcedRotation"] = null;

        if (startCraftTutorial) 
        {
            CraftTutorialScript.Instance.StartTutorial();
        }
    }
    
    /// <summary>
    /// Resurrects every buddy along with the hero, then posts Heal with a resurect flag.
    /// </summary>
    public override void Resurect()
    {
        base.Resurect();
        foreach (var buddy in party)
        {
            buddy.Resurect();
        }

        Hashtable data = new Hashtable();
        data["resurect"] = true;
        DelegateNotificationCenter.DefaultCenter.PostNotification(new NotificationCenter.Notification(this, "Heal", data) );
    }

    /// <summary>
    /// Spawns the revive effect, which is destroyed after 1.8 seconds. The attack fires at 0.3
    /// seconds and the resurrection at 0.5 seconds. Invoke finds both methods by name.
    /// </summary>
    public void ReviveWithAttack()
    {
        GameObject tempAtk = UnityEngine.Object.Instantiate(_reviveAttack,this.transform.position,Quaternion.identity) as GameObject;
        GameObject.Destroy(tempAtk, 1.8f);
        this.Invoke("ReviveAttack", 0.3f);
        this.Invoke("Resurect", 0.5f);
    }

    void ReviveAttack()
    {
        this.unit.RangeAttack(5, 1);
    }


    /// <summary>
    /// Does nothing while the hero is in forced. Otherwise the hero and every buddy hold their
    /// current positions.
    /// </summary>
    public static void ForceCurrentPositionForParty()
    {
        if (instance != null && Unit != null && !InState("forced"))
        {
            Unit.ForceCurrentPosition();
            foreach (Buddy b in party)
            {
                b.unit.ForceCurrentPosition();
            }
        }
    }

    /// <summary>
    /// Unlike the method above, this also runs during forced.
    /// </summary>
    public static void StopForcePositionForParty()
    {
        if (instance != null && Unit != null)
        {
            Unit.ForcePositionStop();
            foreach (Buddy b in party)
            {
                b.unit.ForcePositionStop();
            }
        }
    }

    /// <summary>
    /// The marker fades to zero alpha 0.15 seconds before its clip ends and is destroyed 0.05
    /// seconds after it ends.
    /// </summary>
    void StartDoubleTap(Vector3 pos)
    {
        GameObject tempgameObject = Instantiate(_doubleTap, pos, Quaternion.identity) as GameObject;
        tempgameObject.transform.parent = DynamicObjectController.DynamicObject;
        Animation animation = tempgameObject.GetComponentInChildren<Animation>();
        animation.Play();
        iTween.FadeTo(tempgameObject, iTween.Hash("NamedColorValue", iTween.NamedValueColor._TintColor, "time", animation.clip.length - 0.15f, "alpha", 0));
        Destroy(tempgameObject, animation.clip.length + 0.05f);
    }

    /// <summary>
    /// Runs 0.18 seconds after the tap through Invoke, so a double tap can cancel it with
    /// CancelInvoke. It uses clickPosition as it is when it fires.
    /// </summary>
    void StartSingleTap()
    {
        if (stateMachine["clickPosition"] == null)
        {
            return;
        }
        
        var position = (Vector3)stateMachine["clickPosition"];
        GameObject tempgameObject = Instantiate(_singleTap, position, Quaternion.identity) as GameObject;
        tempgameObject.transform.parent = DynamicObjectController.DynamicObject;
        Animation animation = tempgameObject.GetComponentInChildren<Animation>();
        animation.Play();
        iTween.FadeTo(tempgameObject, iTween.Hash("NamedColorValue", iTween.NamedValueColor._TintColor, "time", animation.clip.length - 0.15f, "alpha", 0));
        Destroy(tempgameObject, animation.clip.length + 0.05f);
    }

    /// <summary>
    /// Input over a UI object, while the game is paused or while UI views are active is ignored
    /// entirely.
    /// </summary>
    void HandleTouch ()
    {
        if (UICamera.hoveredObject != null || Time.timeScale == 0.0f)
        {
            return;
        }

        if (UIManager.IsUIViewsActive) 
        {
            return;
        }

        var pos = new Vector2 ();

        var isTouchDetected = false;
        var isDoubleTap     = false;
        TouchInfo touchInfo = new TouchInfo();

        if (enableHoldUpdate)
        {
            // The type is NewClick only on the press frame. Held frames are UpdateClick.
            touchInfo.type = Input.GetMouseButtonDown(0) ? ClickType.NewClick : ClickType.UpdateClick;

            if (Input.GetMouseButton(0))
            {
                isTouchDetected = true;
                pos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            }

            // In hold mode, the release frame also counts as a touch and is the only frame where
            // double taps are registered.
            if (Input.GetMouseButtonUp(0))
            {
                isTouchDetected = true;
                pos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                isDoubleTap = enableDoubleTap && DoubleClickRecognission.RegisterClick(pos);
            }
        }
        else
        {
            touchInfo.type = Input.GetMouseButtonDown(0) ? ClickType.NewClick : ClickType.UpdateClick;

            // In non-hold mode, only the press frame counts, and double taps are registered there.
            if (Input.GetMouseButtonDown(0))
            {
                isTouchDetected = true;
                pos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                isDoubleTap = enableDoubleTap && DoubleClickRecognission.RegisterClick(pos);
            }
           
        }
       
        if (!isTouchDetected)
        {
            return;
        }
       

        var ray = Camera.main.ScreenPointToRay(new Vector3(pos.x, pos.y));
        RaycastHit hit;
        // Only ground, NPC, hero, destructable object and profile icon colliders can be hit. A
        // miss returns without processing.
        const int mask = 1 << groundLayer |
                         1 << npcLayer |
                         1 << heroLayer |
                         1 << destructableObjectsLayer |
                         1 << profileIconLayer;
        if (Physics.Raycast(ray, out hit, Mathf.Infinity, mask))
        {
            touchInfo.position = hit.point;

            // A new press on a non-ground object snaps the position to the object's transform and
            // cancels any double tap, so tapping objects never counts toward one.
            if (touchInfo.type == ClickType.NewClick && hit.collider.gameObject.layer != groundLayer)
            {
                touchInfo.gameObject = hit.collider.gameObject;
                touchInfo.position = touchInfo.gameObject.transform.position;

                isDoubleTap = false;
                DoubleClickRecognission.Reset();

                if (hit.collider.gameObject.layer == destructableObjectsLayer)
                {
                    touchInfo.type = ClickType.DestructableObject;
                } 
                else if (hit.collider.gameObject.layer == npcLayer)
                {
                    touchInfo.type = ClickType.NPC;
                }
                else if (hit.collider.gameObject.layer == heroLayer) 
                {
                    touchInfo.type = ClickType.Hero;
                }
                else if (hit.collider.gameObject.layer == profileIconLayer) 
                {
                    touchInfo.type = ClickType.ProfileIcon;
                }
            }
            else if (touchInfo.type == ClickType.NewClick && stateMachine["selectedHero"] != null)
            {
                HideIcon();
            }
        }
        else
        {
            return;
        }
        // The single-tap marker appears on release while in click in hold mode, or on press in
        // non-hold mode, unless the tap was a double tap.
        bool findSingleTap = (Input.GetMouseButtonUp(0) && InState("click")) || (Input.GetMouseButtonDown(0) && !enableHoldUpdate);
        if(findSingleTap) {
            if (!isDoubleTap)
            {
                Invoke("StartSingleTap", 0.18f);
            }
        }

        // During special, a double tap is processed as an ordinary click.
        if (isDoubleTap && !InState("special"))
        {
            ProcessDoubleClick(touchInfo);
        }
        else
        {
            ProcessClick(touchInfo);
        }
	}
	
    /// <summary>
    /// Sets or clears the navmesh layer's bit in the hero agent's walkable mask. Example: layer 3
    /// toggles bit value 8. Buddies are changed too only under the tutorial game manager.
    /// </summary>
    public static void AllowLayer(string layerName, bool allow)
    {
        var layerNum = NavMesh.GetNavMeshLayerFromName(layerName);

        if (allow)
        {
            Unit.GetComponent<NavMeshAgent>().walkableMask |= 1 << layerNum;

            if(BaseGameManager.current is TutorialGameManager) {
                foreach(Buddy buddy in party) {
                    buddy.GetComponent<NavMeshAgent>().walkableMask |= 1 << layerNum;
                }
            }
        }
        else
        {
            Unit.GetComponent<NavMeshAgent>().walkableMask &= ~(1  << layerNum);

            if(BaseGameManager.current is TutorialGameManager) {
                foreach(Buddy buddy in party) {
                    buddy.GetComponent<NavMeshAgent>().walkableMask &=  ~(1 << layerNum);
                }
            }
        }
    }
	/// <summary>
	/// Shows the state machine as a debug label while the hero unit's logging flag is on.
	/// </summary>
	void OnGUI ()
	{
        if(Unit.enableLogging) {
		  GUI.Label(new Rect (100,60,500,20),"MAIN HERO: " + stateMachine);
        }
	}

    /// <summary>
    /// Points are ignored in raids or while fury is active. Reaching the floor pauses the meter,
    /// starts the fury effects and adds a fury buff. The progress stays at or above the floor until
    /// FinishOverkill.
    /// </summary>
    public void AddOverkillPoints(float points)
    {
        if (AccountState.isRaid || overkillingPaused)
            return;

        overkillLastHit = Time.time;
        overkillProgress += points;

        if (overkillProgress >= OverKillFloor)
        {
            overkillingPaused = true;
            StartCoroutine("OverkillEffects");
            unit.AddBuff(new FurryBuff(unit, 10, 0.5f));
        }
    }

    /// <summary>
    /// Empties the meter and lets it collect points and decay again.
    /// </summary>
    public void FinishOverkill()
    {
        overkillProgress = 0;
        overkillingPaused = false;
    }

    /// <summary>
    /// Decays at 10% of the floor per second, so a full meter at floor 4500 loses 450 points per
    /// second and empties in 10 seconds. It never goes below 0.
    /// </summary>
    private void DecayOverkill(float time)
    {
        if (overkillingPaused)
            return;

        overkillProgress = Mathf.Max(overkillProgress - 0.1f * OverKillFloor * time, 0);
    }

    /// <summary>
    /// Sends the hero to idle unless it is in forced or hold, or there is no hero unit.
    /// </summary>
    public static void StopMovement()
    {
        if(Unit != null && !InState("forced") && !InState("hold")) {
            Unit.stateMachine.PushEvent("OnIdle");
        }
    }
}

/*
 * Extends the base unit with enemy behaviour by wiring extra actions, a spawn state and event
 * transitions into the inherited state machine during Awake, so most of the logic runs as
 * delegates inside that machine rather than in Update. On death the entry action stops coroutines,
 * drops loot and swaps the shader. When a decay effect exists, it also registers the enemy in
 * allKilled and starts DecayEffect, which fades, sinks and finally destroys the object. OnDestroy
 * takes the enemy out of allKilled again, and Update only mirrors hit points into the optional HUD
 * bar built in Start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Epic.DataCommon.Types;
using Epic.DataCommon.Helpers;

/// <summary>
/// Base class for all enemies.
/// </summary>
public class BaseEnemy : BaseUnit {

    /// <summary>
    /// What mob is this?
    /// </summary>
    public MobType mobType;

    /// <summary>
    /// Shared by every enemy; while true, Start skips creating the HUD health bar.
    /// </summary>
    public static bool movieMode = false;

    [HideInInspector]
    public UISlider hudHealthBar;
    public GameObject hudHealthBarPrefab;
    public Transform hudPivot;

    public ParticleSystem _decayEffect;
    public ParticleSystem _bloodEffect;
    public ParticleSystem _gotHitBloodEffect;

    /// <summary>
    /// Seconds handed to DecayEffect before the fade starts.
    /// </summary>
    protected static float timeDelayAfterDeath = 10.0f;
    /// <summary>
    /// Static and shared by all enemies; entries are added only on death when a decay effect
    /// exists, and are removed in OnDestroy.
    /// </summary>
    public static List<BaseEnemy> allKilled = new List<BaseEnemy>();

    public LootGenerator lootGenerator;

    [HideInInspector]
    public float delayBeforeDeath;

    /// <summary>
    /// Set on entering the spawn state and read by the spawnToIdle condition to time out spawning.
    /// </summary>
    float startSpawnTime;

    /// <summary>
    /// The distance starting at which s/he speeds up when chasing a hero.
    /// </summary>
    public float speedAccelDistance = 10f;

    /// <summary>
    /// Enemy max unit speed
    /// </summary>
    public float maxUnitSpeed = 8.0f;

    /// <summary>
    /// Enemy spawn limit 
    /// </summary>
    float timeForSpawnState = 20f;

    protected override void Awake() {
        base.Awake();
        type = UnitType.Enemy;

        // assign infinite range to enemies
        if (!AccountState.isTutorial) {
            this.visibleRange = float.MaxValue;
        }

        // Guarantees a decay effect in the infinity tower by instantiating the MobDeathParts
        // resource as a child, so the death action will start DecayEffect.
        if (AccountState.isInfinityTower && _decayEffect == null) {
            GameObject decayObject = (GameObject)Instantiate(Resources.Load("MobDeathParts"), transform.position, transform.rotation);
            decayObject.transform.parent = transform;
            _decayEffect = decayObject.GetComponent<ParticleSystem>();
        }

        stateMachine.GetStateByName("death").AddEntryActions(
            new FiniteStateMachineList.DelegateAction(delegate() {
                // Stops everything this unit had started before loot and effects run, so nothing
                // scheduled earlier keeps acting on the dead enemy.
                StopAllCoroutines();
                CancelInvoke();
                GenerateLoot();
                _bloodEffect.Play();
                if (hudHealthBar != null) {
                    Destroy(hudHealthBar.transform.parent.gameObject);
                }

                ChangeMobShaderForObject(gameObject);

                // 'gameobject' might be destroyed by previous call, that's why we need this 'if'
                if (_decayEffect) {
                    allKilled.Add(this);
                    StartCoroutine("DecayEffect", timeDelayAfterDeath);
                }

                // Runs whether or not the decay coroutine was started.
                all.Remove(this);

            }),
            PostNotificationAction("OnEnemyDeath")
        );

        // Enemy speed control:
        // If the closest unit is close, s/he slows down to be able to stop in time.
        // If the closes unit is far, the enemy will speed up (accelerate) with distance.
        FiniteStateMachineList.State runState = stateMachine.GetStateByName("run");
        FiniteStateMachineList.State idleState = stateMachine.GetStateByName("idle");

        runState.AddCurrentActions(
            new FiniteStateMachineList.DelegateAction(delegate() {
                float speedRaw = defaultUnitSpeed;

                // Example with speedAccelDistance 10 and a default speed of 3: at distance 16,
                // dAccel is 6, so speed is 0.1*36+3 = 6.6; at distance 20 it is 10+3 = 13, clamped
                // to maxUnitSpeed 8; at 10 or less the default is kept.
                float dAccel = enemiesCollector.ClosestUnitDistance - speedAccelDistance;
                if (dAccel > 0f) {
                    speedRaw = 0.1f * dAccel * dAccel + defaultUnitSpeed;
                }

                navMeshAgent.speed = Mathf.Clamp(speedRaw, defaultUnitSpeed, maxUnitSpeed);
            })
        );

        // on hit blood game object show
        stateMachine.GetStateByName("gotHit").AddEntryActions (new FiniteStateMachineList.DelegateAction (delegate() {
            
            if (_gotHitBloodEffect != null) {
                _gotHitBloodEffect.Play();
            }
        }));

        // spawn state
        FiniteStateMachineList.State spawnState = FiniteStateMachineList.State.WithName ("spawn", new string[] {
            "OnExitFromMobMesh",
            "OnDeath"
        }).AddEntryActions (new FiniteStateMachineList.StateAction[] {
            new FiniteStateMachineList.DelegateAction (delegate() {
                // While spawning the unit is typed None; it becomes Enemy again once the closest
                // unit is within attackRange or the state is left.
                type = UnitType.None;
                targetEnemy = enemiesCollector.ClosestUnit;
                startSpawnTime = Util.Now;
            }),
            PlayRunAnimationAction()
        }).AddCurrentActions (new FiniteStateMachineList.StateAction[] {
            MoveToTargetAction(),
            new FiniteStateMachineList.DelegateAction (delegate() {
                if (enemiesCollector.ClosestUnitDistance < attackRange) {
                    type = UnitType.Enemy;
                }
            })
        }).AddExitActions (new FiniteStateMachineList.StateAction[] {
            new FiniteStateMachineList.DelegateAction (delegate() {
                type = UnitType.Enemy;
            }),
            StopUnitAction ()
        });
        
        // Caps spawning at timeForSpawnState seconds (20 by default), after which the unit drops
        // to idle.
        FiniteStateMachineList.Transition transitionFromSpawnToIdle = FiniteStateMachineList.Transition.ToState (idleState, "spawnToIdle")
            .WithCondition (new FiniteStateMachineList.DelegateCondition (delegate() {
                return Util.Now - startSpawnTime > timeForSpawnState;
            }));
        
        spawnState.AddTransitionsBefore (transitionFromSpawnToIdle);
        
        // OnSpawnAtMobNavMesh enters the spawn state, and OnExitFromMobMesh sends the unit to
        // idle.
        FiniteStateMachineList.Transition transitionFromSpawnAtMobNavMesh = FiniteStateMachineList.TransitionEvent.ToState (spawnState, "runFromMobMesh")
            .OnEvents ("OnSpawnAtMobNavMesh");
        
        FiniteStateMachineList.Transition transitionFromExitMesh = FiniteStateMachineList.TransitionEvent.ToState (idleState, "idleAfterExitFromMobMesh")
            .OnEvents ("OnExitFromMobMesh");
        
        stateMachine.AddEventTransitions (transitionFromSpawnAtMobNavMesh, transitionFromExitMesh);
        
        // The spawn state is added only after every transition that refers to it has been built.
        stateMachine.AddStates (spawnState);
    }

    /// <summary>
    /// Bear is counted as a boss here and is not included in IsPowerfullMob.
    /// </summary>
    public bool IsBoss {
        get {
            switch (mobType) {
            case MobType.OgreBoss:
            case MobType.DragonBoss:
            case MobType.ScorpionBoss:
            case MobType.OgreMongolBoss:
            case MobType.Bear:
            case MobType.RhinoBoss:
            case MobType.ArchmageBoss:
                return true;
            default:
                return false;
            }
        }
    }
    public bool IsPowerfullMob {
        get {
            switch (mobType) {
            case MobType.Scorpion:
            case MobType.Golem:
            case MobType.TreeWalker:
            case MobType.Ogre:
            case MobType.OgreKiller:
            case MobType.Rhino:
                return true;
            default:
                return false;
            }
        }
    }

    /// <summary>
    /// The HUD bar needs a prefab and is skipped in the tutorial and in movie mode; MobBuff is
    /// added in every case.
    /// </summary>
    protected override void Start() {
        base.Start();
        
        if (!AccountState.isTutorial && !movieMode) {
            if (this.hudHealthBarPrefab != null) {
                var go = NGUITools.AddChild(hudPivot.gameObject, this.hudHealthBarPrefab);
                this.hudHealthBar = go.GetComponentInChildren<UISlider>();
            }
        }
        
        this.AddBuff(new MobBuff(this), true);
    }

    /// <summary>
    /// Keeps the HUD bar's visibility in step with this component being enabled.
    /// </summary>
    void OnEnable() {
        if (hudHealthBar != null) {
            hudHealthBar.gameObject.SetActive(true);
        }
    }

    void OnDisable() {
        if (hudHealthBar != null) {
            hudHealthBar.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Drops any reference left in the static allKilled list, since static entries outlive the
    /// destroyed object.
    /// </summary>
    protected override void OnDestroy() {
        base.OnDestroy();
        if (allKilled.Contains(this)) {
            allKilled.Remove(this);
        }
    }

    /// <summary>
    /// Hides the shadow plane and waits in half-second steps, so a delay of 10 ends after about
    /// 10.5 seconds. It then fades one mob-shader renderer toward black over roughly ten frames,
    /// plays the decay effect and sound, sinks the model, and finally destroys the object.
    /// </summary>
    protected IEnumerator DecayEffect(float delay) {
        // remove shadow under mob
        Transform shadowTran = this.transform.FindChild("shadow_plane");
        GameObject shadowObject = null;
        if (shadowTran != null) {
            shadowObject = shadowTran.gameObject;
        }
        if(shadowObject != null) {
            shadowObject.SetActive(false);
        }
        
        delayBeforeDeath = delay;
        float startTime = Time.time;
        // delayBeforeDeath is public and rechecked each step, so changing it while the coroutine
        // waits shortens or extends the wait.
        while (Time.time - startTime <= delayBeforeDeath) {
            yield return new WaitForSeconds (0.5f);
        }

        var rendererArray = base.gameObject.GetComponentsInChildren<Renderer>();
        Renderer renderer = null;

        float step = 0.1f;
        float ratio = 1f;

        Color color = new Color(0f, 0f, 0f, 0f);
        foreach (Renderer rend in rendererArray) {
            // If several renderers use the mob shader, the last one found is the one faded;
            // ChangeMobShaderForObject sets this shader on death.
            if((rend.material.shader).name== "EpicHeroes/Mobs") {
                color = rend.material.color;
                renderer = rend;
            }
        }

        // Without a mob-shader renderer the coroutine ends here, before the fade, the decay effect
        // and the Destroy call.
        if (renderer == null)
            yield break;

        do {
            // Ratio steps 1, 0.9, 0.8 and so on, so the colour moves from its starting value to
            // black one frame at a time.
            renderer.material.color = Color.Lerp(Color.black, color, ratio);
            ratio = Mathf.Max(0, ratio);
            ratio -= step;

            yield return new WaitForEndOfFrame();
        } while (ratio > 0);

        _decayEffect.Play();

        if (soundEffects != null) {
            soundEffects.PlaySFX("DisappearSFX");
        }

        // Lowers the model 0.01 per frame until it is below y = -1, which takes about 100 frames
        // from y = 0.
        while (animationRunner.transform.position.y > -1) {
            animationRunner.transform.position -= new Vector3(0, 0.01f, 0);
            yield return new WaitForEndOfFrame();
        }

        Destroy(gameObject);
    }

    protected override void Update() {
        base.Update();

        if (hudHealthBar != null) {
            // Shows current hp as a fraction of base hp; overheal still shows full and negative hp
            // shows empty.
            hudHealthBar.sliderValue = Mathf.Clamp01(hp/BaseStats.hp);
        }
    }

    /// <summary>
    /// NavMeshAgent.Raycast reports a hit when a navmesh edge lies between the agent and the
    /// destination. In that case the hit point is returned instead, so callers get the farthest
    /// reachable point on a straight line.
    /// </summary>
    protected Vector3 TraceToPoint(Vector3 destination) {
        var navMeshHit = new NavMeshHit ();
        
        // we are going to use the final "position", which is where we want to go
        // because any previous position(hit) is the edge point of the mesh.
        if (navMeshAgent.Raycast (destination, out navMeshHit)) {
            destination = navMeshHit.position;
        }
        
        Debug.DrawLine (transform.position, destination, Color.cyan, 2f);

        return destination;
    }

    /// <summary>
    /// Only renderers using the rim outline shader are switched to the mob shader, and their colour
    /// is reset to white so the later fade starts from white.
    /// </summary>
    protected static void ChangeMobShaderForObject(GameObject gObject) {
        var rendererArray = gObject.GetComponentsInChildren<Renderer>();

        foreach (Renderer rend in rendererArray) {
            if((rend.material.shader).name=="Characters/RimOutline2Pass") {
                rend.material.shader = Shader.Find("EpicHeroes/Mobs");
                rend.material.color = Color.white;
            }
        }
    }

    /// <summary>
    /// Called from the death action; no loot is generated in the infinity tower or in the scene
    /// named Tutorial.
    /// </summary>
    public void GenerateLoot() {
        if (AccountState.isInfinityTower || Application.loadedLevelName.Equals("Tutorial")) return;
        if (lootGenerator != null) {
            lootGenerator.GenerateLoot();
        } else {
            // Falls back to base loot at this position unless the object is tagged Hero.
            if(this.gameObject.tag != "Hero")
                LootGenerator.BaseLootGeneration(transform.position);
        }
    }
}

/*
 * Implements a spear skeleton that may lose its head on its first death and rise again. The
 * replaced death entry action picks one of two branches at random. The head branch detaches and
 * sinks the head and makes the unit untargetable, and Revive later pushes OnHeadOff. That event
 * interrupts death and moves to idle, and the death exit action refills hp. A death while already
 * headless always takes the final branch.
 */
using System.Collections;
using UnityEngine;

#pragma warning disable
public class AcultistSpearEnemy : SkeletonEnemy
{
    public GameObject headObject;

    /// <summary>
    /// False while the unit is reviving and after its final death, true otherwise from Awake on.
    /// </summary>
    public bool isActive;

    /// <summary>
    /// Set when the head comes off and cleared only in the final death branch.
    /// </summary>
    private bool isHeadOff;

    public override bool IsDead
    {
        get
        {
            // While headless, IsDead reports false even if the base unit counts as dead, so the
            // unit is treated as alive until its final death.
            return base.IsDead && !this.isHeadOff;
        }
    }

    protected override void Awake()
    {
        base.Awake();

        // The head's SubAnimationController is driven by the runner only while the head is
        // attached; it is set to null once the head falls off.
        this.animationRunner.subAnimationController = this.headObject.GetComponent<SubAnimationController>();

        FiniteStateMachineList.State deathState = this.stateMachine.GetStateByName("death");
        deathState.AddInterruptEvents(new string[]
        {
            "OnHeadOff"
        });
        this.isActive = true;

        deathState.ResetEntryActions(new FiniteStateMachineList.StateAction[]
        {
            new FiniteStateMachineList.DelegateAction(delegate ()
            {
                base.CancelInvoke("OnKnockbackFinished");

                // Range(0, 1f) uses the float overload, so r below 0.5 gives about an even chance
                // of losing the head on the first death.
                float r = UnityEngine.Random.Range(0, 1f);
                if (r < 0.5f && !isHeadOff)
                {
                    isHeadOff = true;

                    headObject.transform.parent = null;
                    PlayAnimation("deathHead");

                    if (hudHealthBar != null)
                    {
                        hudHealthBar.gameObject.SetActive(false);
                    }
                    // UnitType.None keeps the headless body out of targeting until Revive sets it
                    // back to Enemy.
                    type = UnitType.None;

                    StartCoroutine("Revive");
                    StartCoroutine(DestroyHead());

                    animationRunner.subAnimationController = null;
                }
                else
                {
                    string deathAnimName = "deathAll";
                    if (isHeadOff)
                    {
                        deathAnimName = "deathZombi";
                    }
                    CleanActiveBuffs();
                    PlayAnimation(deathAnimName);
                    GenerateLoot();
                    _bloodEffect.Play();

                    if (hudHealthBar != null)
                    {
                        Destroy(hudHealthBar.transform.parent.gameObject);
                    }

                    ChangeMobShaderForObject(gameObject);

                    if (_decayEffect)
                    {
                        allKilled.Add(this);
                        StartCoroutine("DecayEffect", timeDelayAfterDeath);
                    }
                    // Resetting isHeadOff lets IsDead fall back to the base result, so the final
                    // death counts as dead.
                    isHeadOff = false;
                    isActive = false;
                    all.Remove(this);

                    DelegateNotificationCenter.DefaultCenter.PostNotification(this, "OnEnemyDeath");
                }
            })
        });

        deathState.AddExitActions(new FiniteStateMachineList.StateAction[] {
            new FiniteStateMachineList.DelegateAction(delegate()
            {
                // Runs when the death state is left through OnHeadOff, so the revived body starts
                // again at full FinalStats hp.
                hp = FinalStats.hp;

                if (hudHealthBar != null)
                {
                    hudHealthBar.gameObject.SetActive(true);
                }
            })
        });

        stateMachine.AddEventTransitions(new FiniteStateMachineList.Transition[]
        {
            FiniteStateMachineList.TransitionEvent.ToState(this.stateMachine.GetStateByName("idle"), "toIdleAfterDeath").OnEvents(new string[]
            {
                "OnHeadOff"
            })
        });

        // An arrow is attached at spawn; later ones come from the CreateArrow animation event.
        CreateArrow();
    }

    protected override void Start()
    {
        base.Start();
        animationRunner.animation["run"].speed = 0.5f;
        animationRunner.animation["attack1"].speed = 0.7f;
    }

    protected override void OnAnimationEvent(string eventName)
    {
        if (eventName == "CreateArrow")
        {
            CreateArrow();
        }
        else
        {
            base.OnAnimationEvent(eventName);
        }
    }

    /// <summary>
    /// The returned action does nothing when performed.
    /// </summary>
    public override FiniteStateMachineList.StateAction DeleteArrowAction()
    {
        return new FiniteStateMachineList.DelegateAction(delegate()
        {
        });
    }

    protected override void CreateArrow()
    {
        this._bulletObject = Instantiate(this.newBulletPrefab, this.arrowSpawnPosition.transform.position, Quaternion.Euler(90f, 0f, 0f)) as GameObject;
        this._bulletObject.transform.parent = this.arrowSpawnPosition.transform;
        // The bullet is parented to arrowSpawnPosition at local offset (-5, 0, 0), turned 90
        // degrees about x, with unit scale.
        this._bulletObject.transform.localPosition = new Vector3(-5f, 0f, 0f); 
        this._bulletObject.transform.localRotation = Quaternion.Euler(90f, 0f, 0f);
        this._bulletObject.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// The body is inactive for about 2.3 seconds (0.5 s wait, then 1.8 s for zombiUp) before it
    /// becomes an Enemy again.
    /// </summary>
    private IEnumerator Revive()
    {
        isActive = false;
        yield return new WaitForSeconds(0.5f);
        PlayAnimation("zombiUp");
        yield return new WaitForSeconds(1.8f);
        type = UnitType.Enemy;
        isActive = true;
        // OnHeadOff is the interrupt event on the death state and fires the toIdleAfterDeath
        // transition.
        stateMachine.PushEvent("OnHeadOff");
    }

    /// <summary>
    /// The head sinks one unit per second after a 3.5 second pause; a head resting at y = 1 takes
    /// about 4 more seconds to pass y = -3 and be destroyed.
    /// </summary>
    private IEnumerator DestroyHead()
    {
        yield return new WaitForSeconds(3f);
        ChangeMobShaderForObject(headObject);

        yield return new WaitForSeconds(0.5f);
        Transform headTransorm = headObject.transform;
        while (headTransorm.position.y > -3f)
        {
            headTransorm.position = new Vector3(headTransorm.position.x, headTransorm.position.y - Time.deltaTime, headTransorm.position.z);
            yield return new WaitForEndOfFrame();
        }

        Destroy(headObject);
    }
}

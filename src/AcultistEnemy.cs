/*
 * Gives this enemy a two-stage death. When it enters the death state, the entry action either
 * knocks the head off (about half the time, and only while the head is still attached) and revives
 * the body as a headless unit, or kills it for good. The Revive coroutine ends by pushing
 * "OnHeadOff". That event both interrupts the death state and drives its event transition back to
 * idle. Separately, DestroyHead sinks the detached head and then removes it.
 */
using System.Collections;

using UnityEngine;
using FiniteStateMachineList;

public class AcultistEnemy : BaseEnemy
{
	public GameObject     headObject;
	
	public bool isActive;

	private bool isHeadOff;

	/// <summary>
	/// A headless body counts as alive even while the base unit reports death, so any code reading
	/// IsDead sees the revived body as a living enemy.
	/// </summary>
	public override bool IsDead
	{
		get {
			return base.IsDead && !this.isHeadOff;
		}
	}

	protected override void Awake()
	{
		base.Awake();
		
		this.animationRunner.subAnimationController = this.headObject.GetComponent<SubAnimationController>();
		

		var stateDeath = this.stateMachine.GetStateByName("death");
		// Registered as an interrupt so the "OnHeadOff" pushed by Revive can leave the death state
		// and reach the transition to idle added at the end of Awake.
		stateDeath.AddInterruptEvents("OnHeadOff");

		this.isActive = true;

		stateDeath.ResetEntryActions(
			new DelegateAction(() => 
				{
					CancelInvoke("OnKnockbackFinished");
					// The roll is in [0,1]. Below 0.5 with the head attached, the body takes the
					// revive branch. Otherwise, and always once headless, it dies for good.
					float rndDiceThrow = Random.Range(0.0f, 1.0f);
					if (rndDiceThrow < 0.5f && !this.isHeadOff) {
						this.isHeadOff = true;
						this.headObject.transform.parent = null;
						PlayAnimation("deathHead");
						if (this.hudHealthBar != null) {
							this.hudHealthBar.gameObject.SetActive(false);
						}
						// Type None keeps the body out of enemy searches until Revive restores it
						// to Enemy.
						this.type = UnitType.None;
						StartCoroutine("Revive");
						StartCoroutine(DestroyHead());
						this.animationRunner.subAnimationController = null;
					} else {
						string activeDeathAnimation = "deathAll";
						if (this.isHeadOff) {
							activeDeathAnimation = "deathZombi";
						}
						this.CleanActiveBuffs();
						PlayAnimation(activeDeathAnimation);
						this.GenerateLoot();
						_bloodEffect.Play();

						if (this.hudHealthBar != null) {
							Destroy(this.hudHealthBar.transform.parent.gameObject);
						}

						BaseEnemy.ChangeMobShaderForObject(this.gameObject);
						if (_decayEffect) {
							BaseEnemy.allKilled.Add (this);
							StartCoroutine("DecayEffect", BaseEnemy.timeDelayAfterDeath);
						}

						// Clearing the flag lets IsDead return the base result, so the final death
						// counts as dead.
						this.isHeadOff = false;
						this.isActive = false;
						BaseUnit.all.Remove(this);
						DelegateNotificationCenter.DefaultCenter.PostNotification(this, "OnEnemyDeath");
					}
			})
		).AddExitActions(new DelegateAction(() => {
			// Leaving death only happens on revival, which restores full health and shows the bar
			// hidden when the head fell.
			this.hp = FinalStats.hp;
			if (this.hudHealthBar != null) {
				this.hudHealthBar.gameObject.SetActive(true);
			}
		}));

		var deathToIdleTransition = TransitionEvent.ToState(this.stateMachine.GetStateByName("idle"), "toIdleAfterDeath").OnEvents("OnHeadOff");

		this.stateMachine.AddEventTransitions(deathToIdleTransition);
	}

	protected override void Start()
	{
		base.Start();

		this.animationRunner.animation["run"].speed = 0.7f;
	}

	IEnumerator Revive()
	{
		this.isActive = false;
		yield return new WaitForSeconds(0.5f);

		PlayAnimation("zombiUp");

		yield return new WaitForSeconds(1.8f);

		this.type = UnitType.Enemy;
		this.isActive = true;

		// back to life
		this.stateMachine.PushEvent("OnHeadOff");
	}

	IEnumerator DestroyHead()
	{
		yield return new WaitForSeconds(3.5f);
		BaseEnemy.ChangeMobShaderForObject(this.headObject);
		yield return new WaitForSeconds(0.5f);

		Transform headTransorm = this.headObject.transform;
		
		// Lowers the head by one unit per second of frame time until it is below y = -3, then
		// destroys it.
		while(headTransorm.position.y > -3.0f) {
			headTransorm.position = new Vector3(headTransorm.position.x, headTransorm.position.y - Time.deltaTime, headTransorm.position.z);
			yield return new WaitForEndOfFrame();
		}
		Destroy(this.headObject);
	}
}

/*
 * Hero unit with three specials, chosen by name through IsCurrentSpecial. Iceshards fires frost
 * arrows in slow motion. Giant morphs the unit into a snow giant for a set time. Increasempreg
 * runs a range attack and then StartThirdAbility. Awake adds two morph states to the inherited
 * state machine: entering morphToGiant saves the mage's stats and gear and swaps in the giant's,
 * and leaving morphToMage puts them back. Animation events drive each special step by step.
 * WizardBullet carries the normal ranged attack with effects by combo step, and
 * WizardBulletSpeciality flies in a straight line for the iceshards special.
 */
using System.Collections;
using System.Collections.Generic;
using Epic.DataCommon.Types;
using UnityEngine;
using Vectrosity;


public class Wizard : BaseUnit
{
	private const string SPECIAL_ATTACK1_NAME = "iceshards";
	private const string SPECIAL_ATTACK2_NAME = "giant";
	private const string SPECIAL_ATTACK3_NAME = "increasempreg";

	private const string SPECIAL_ANIMATION1 = "special1";
	private const string SPECIAL_ANIMATION2 = "special2";
	private const string SPECIAL_ANIMATION3 = "special3";
	private const string GIANT_ATTACK_ANIMATION_NAME = "giantattack";

	public GameObject snowGiant;
	public GameObject giantWeapon;
	public GameObject giantCrackEffect;

	public ParticleSystem thirdAbility;

	public ParticleSystem giantStartEffect;
	public ParticleSystem mageComeBackEffect;

	/// <summary>
	/// Inactive clones of the mage gear, made on morphToGiant entry and equipped again on
	/// morphToMage exit.
	/// </summary>
	private GameObject defaultArmor;
	private GameObject defaultWeapon;
	private GameObject defaultWings;

	/// <summary>
	/// The default fields hold the mage's values while the giant is active. Entry to morphToGiant
	/// overwrites them before they are ever read, so their initial values are not restored.
	/// </summary>
	private float defaultBounds;
	private float defaultMinJumpDistance;
	private string defaultAttackAnimation;
	public GameObject frostArrow;
	public float offsetArrowZ;
	public Transform transformHead;
	private int currentSpecialShot;
	private bool isGiant;
	private float defaultAttackRange = 3f;
	private int defaultAttackCount = 4;
	private float defaultAttackAngle = 40f;
	private float defaultKnockbackPower = 4f;
	public float slowMotionRatio = 0.5f;

	protected override void Awake()
	{
		base.Awake();

		// On death, any pending Invoke of StopSpecial is cancelled and the special ends at once,
		// so it does not run a second time later.
		stateMachine.GetStateByName("death").AddEntryActions(new FiniteStateMachineList.DelegateAction(delegate
		{
			CancelInvoke("StopSpecial");
			StopSpecial();
		}));

		// morphToGiant, reached on the ToGiant event. Its entry saves the current combat stats,
		// parks copies of the mage gear, and equips the giant weapon and armor with giant stats.
		FiniteStateMachineList.State morphToGiant = FiniteStateMachineList.State.WithName("morphToGiant", new string[1] { "OnMorphFinished" })
			.AddEntryActions(new FiniteStateMachineList.DelegateAction(delegate
			{
				defaultAttackRange = attackRange;
				defaultAttackAngle = attackAngle;
				defaultAttackCount = attacksCount;
				defaultKnockbackPower = knockBackPower;
				defaultMinJumpDistance = minJumpDistance;
				defaultBounds = bounds;
				defaultAttackAnimation = animationRunner.attackAnimationName;

				if (wings != null)
				{
					// The wings are copied before UnequipWings, so the copy can be put back on
					// morphToMage exit.
					defaultWings = Instantiate(wings) as GameObject;
					defaultWings.transform.parent = DynamicObjectController.DynamicObject;
					UnequipWings(true, true);
				}

				defaultArmor = Instantiate(armor) as GameObject;
				defaultArmor.transform.parent = DynamicObjectController.DynamicObject;
				defaultWeapon = Instantiate(weapon) as GameObject;
				defaultWeapon.transform.parent = DynamicObjectController.DynamicObject;

				defaultArmor.SetActive(false);
				defaultWeapon.SetActive(false);

				if (defaultWings != null)
				{
					defaultWings.SetActive(false);
				}

				Hero.disableClickInSpecial = false;

				// rootBone is read from the stored mage armor's AnimationDelegate, not from the
				// giant.
				rootBone = defaultArmor.GetComponent<AnimationDelegate>().rootBone;

				// The head transform eases up to local (0, 1, 0) at speed 2. morphToMage exit
				// moves it back to the local origin.
				iTween.MoveTo(transformHead.gameObject, iTween.Hash("position", new Vector3(0, 1, 0), "islocal", true, "speed", 2f, "easetype",
					iTween.EaseType.linear));
	
				// Giant stats: 3 attacks, a 2.5 range and a 120 degree sector, where the mage uses
				// 40 by default. Knockback is 2, there is no minimum jump distance and the agent
				// speed is 6.
				attacksCount = 3;
				attackRange = 2.5f;
				attackAngle = 120;
				knockBackPower = 2f;
				minJumpDistance = 0;
				navMeshAgent.speed = 6;
				bounds = .7f;
				animationRunner.attackAnimationName = GIANT_ATTACK_ANIMATION_NAME;

				GameObject newGiantWeapon = Instantiate(giantWeapon) as GameObject;
				ChangeWeapon(newGiantWeapon, 0);
				GameObject newGiant = Instantiate(snowGiant) as GameObject;
				ChangeArmor(newGiant, 0);

				
				PlayAnimation("reincarnation");
				isGiant = true;
			}));

		// morphToMage, reached on ToMage. Its entry only plays the "death" clip, and the restore
		// happens on exit, once OnMorphFinished leads to idle.
		FiniteStateMachineList.State morphToMage = FiniteStateMachineList.State.WithName("morphToMage", new string[1] { "OnMorphFinished" })
			.AddEntryActions(new FiniteStateMachineList.DelegateAction(delegate
			{
				PlayAnimation("death");

			}))
			.AddExitActions(new FiniteStateMachineList.DelegateAction(delegate
			{
				attackRange = defaultAttackRange;
				attacksCount = defaultAttackCount;
				attackAngle = defaultAttackAngle;
				knockBackPower = defaultKnockbackPower;
				minJumpDistance = defaultMinJumpDistance;
				// Speed goes back to defaultUnitSpeed rather than a value saved here.
				navMeshAgent.speed = defaultUnitSpeed;
				bounds = defaultBounds;
				animationRunner.attackAnimationName = defaultAttackAnimation;

				Hero.disableClickInSpecial = true;

				rootBone = defaultArmor.GetComponent<AnimationDelegate>().rootBone;

				iTween.MoveTo(transformHead.gameObject, iTween.Hash("position", Vector3.zero, "islocal", true, "speed", 2f, "easetype",
					iTween.EaseType.linear));

				// Clears the hidden flag that the giant special set in StartSpecial.
				isInHiddenState = false;

				defaultArmor.SetActive(true);
				defaultWeapon.SetActive(true);

				// The same parked objects are reactivated and equipped, so the copies made on
				// morphToGiant entry are reused and not made again.
				ChangeArmor(defaultArmor, 0);
				ChangeWeapon(defaultWeapon, 0);
				if (defaultWings != null)
				{
					defaultWings.SetActive(true);
					ChangeWings(defaultWings, false);
				}

				// Clearing before pushing leaves a single OnIdle queued.
				stateMachine.ClearEvent("OnIdle");
				stateMachine.PushEvent("OnIdle");

				giantStartEffect.Stop(true);
				isGiant = false;
			}));

		// ToGiant enters morphToGiant, ToMage enters morphToMage, and OnMorphFinished returns to
		// idle.
		FiniteStateMachineList.State idle = stateMachine.GetStateByName("idle");

		FiniteStateMachineList.Transition toMorphToGiant = FiniteStateMachineList.TransitionEvent.ToState(morphToGiant, "toMorphToGiant")
			.OnEvents("ToGiant");
		FiniteStateMachineList.Transition toMorphToMage = FiniteStateMachineList.TransitionEvent.ToState(morphToMage, "toMorphToMage")
			.OnEvents("ToMage");
		FiniteStateMachineList.Transition toIdleAfterMorph = FiniteStateMachineList.TransitionEvent.ToState(idle, "toIdleAfterMorph")
			.OnEvents("OnMorphFinished");

		stateMachine.AddStates(morphToGiant, morphToMage)
			.AddEventTransitions(toMorphToGiant, toMorphToMage, toIdleAfterMorph);
	}

	public override HeroType GetHeroType()
	{
		return HeroType.Mage;
	}

	/// <summary>
	/// Waits until the end of the frame in which the effect was started, then empties its
	/// particles.
	/// </summary>
	private IEnumerator ClearAfterFrame()
	{
		yield return new WaitForEndOfFrame();
		giantStartEffect.Clear();
	}

	/// <summary>
	/// Every known special stops the NavMeshAgent and plays its clip. Iceshards and increasempreg
	/// grant god mode for the length of their animation. An unknown special is only logged as an
	/// error.
	/// </summary>
	protected override void StartSpecial()
	{
		base.StartSpecial();

		// iceshards
		if (IsCurrentSpecial(SPECIAL_ATTACK1_NAME))
		{
			navMeshAgent.Stop();
			PlayAnimation(SPECIAL_ANIMATION1);
			Buff.AddBuff(this, new GodModeBuff(this, animationRunner.AnimationDuration(SPECIAL_ANIMATION1)));
			currentSpecialShot = 0;
		}
		// giant
		else if (IsCurrentSpecial(SPECIAL_ATTACK2_NAME))
		{
			navMeshAgent.Stop();
			isInHiddenState = true;
			// With a duration of 10, god mode lasts 13.5 s, and MorphBack pushes ToMage after 10
			// s.
			float duration = CurrentSpecial["duration"];
			Buff.AddBuff(this, new GodModeBuff(this, duration + 3.5f));
			Invoke("MorphBack", duration);
			giantStartEffect.Play(true);
			StartCoroutine("ClearAfterFrame");
			PlayAnimation(SPECIAL_ANIMATION2);
		}
		// increasempreg
		else if (IsCurrentSpecial(SPECIAL_ATTACK3_NAME))
		{
			navMeshAgent.Stop();
			PlayAnimation(SPECIAL_ANIMATION3);
			Buff.AddBuff(this, new GodModeBuff(this, animationRunner.AnimationDuration(SPECIAL_ANIMATION3)));
		}
		else
		{
			Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "Incorrect special for this unit: {0}", gameObject.name);
		}
	}

	/// <summary>
	/// During iceshards, the hero turns toward the stored click position, but only while the aim
	/// window opened by the CreateArrow event is active.
	/// </summary>
	protected override void PerformSpecial()
	{
		base.PerformSpecial();
		if (IsCurrentSpecial(SPECIAL_ATTACK1_NAME))
		{
			if (allowChangeAbilityDirection && stateMachine["clickPosition"] != null && Hero.Is(this))
			{
				LookAtPosition("clickPosition");
			}
		}
	}

	protected override void StopSpecial()
	{
		// Time scale and camera are reset before the base special ends, in case iceshards stops
		// between its CreateArrow and ShootArrow events.
		if (IsCurrentSpecial(SPECIAL_ATTACK1_NAME))
		{
			SlowMotion(false);
		}
		base.StopSpecial();
		allowChangeAbilityDirection = false;
	}

	/// <summary>
	/// Only the hero changes the time scale and camera. A slowMotionRatio of 0.5 runs the game at
	/// half speed, and the camera is moved to distance 1.1.
	/// </summary>
	private void SlowMotion(bool enable)
	{
		if (Hero.Is(this))
		{
			if (enable)
			{
				TimeScaleManager.SetScale(slowMotionRatio);
				Camera.main.GetComponent<CameraFollowTargets>().MoveCameraToDistance(1.1f, true);
			}
			else
			{
				TimeScaleManager.SetScale(1);
				Camera.main.GetComponent<CameraFollowTargets>().MoveCameraToNormalDistance(true);
			}
		}
	}

	/// <summary>
	/// With visibleRange 6 and a target 6.2 away, 6.2 &lt; 6.5 and the hero is not in a special, so
	/// no jump is made.
	/// </summary>
	protected override bool JumpToTarget(float distance, float jumpTime, float maxDistance = 0)
	{
		float visibleDistance = HasTarget() ? Vector3.Distance(transform.position, targetEnemy.transform.position) : enemiesCollector.ClosestUnitDistance;
		if (visibleDistance < visibleRange + 0.5f && !Hero.InState("special")) return false;
		return base.JumpToTarget(distance, jumpTime, maxDistance);
	}

	protected override void CreateArrow()
	{
		// The bullet is parented to the spawn point, offset along local Z by offsetArrowZ and
		// turned -90 degrees about Y.
		_bulletObject = Instantiate(newBulletPrefab) as GameObject;
		_bulletObject.transform.parent = arrowSpawnPosition.transform;
		_bulletObject.transform.localPosition = new Vector3(0, 0, offsetArrowZ);
		_bulletObject.transform.localRotation = Quaternion.Euler(0, -90, 0);
	}

	private void CreateSpecialityBullet()
	{
		_bulletObject = Instantiate(frostArrow) as GameObject;
		_bulletObject.transform.parent = arrowSpawnPosition.transform;
		_bulletObject.transform.localPosition = new Vector3(0, 0, offsetArrowZ);
		_bulletObject.transform.localRotation = Quaternion.Euler(0, -90, 0);
	}

	/// <summary>
	/// Hands the frost arrow to its own Shoot and subscribes OnArrowHit. _bulletObject is then
	/// released, so a later ShootArrow event finds no bullet.
	/// </summary>
	private void ShootArrow()
	{
		targetEnemy = null;
		stateMachine["clickPosition"] = null;
		WizardBulletSpeciality bullet = _bulletObject.GetComponent<WizardBulletSpeciality>();
		bullet.Shoot(this, rangeAutoAim, targetEnemy);
		bullet.onArrowHit += OnArrowHit;
		_bulletObject = null;
	}

	/// <summary>
	/// Each special branch handles its own events and returns without calling base. Other events
	/// fall through to the normal attack, the morph finish and then base.
	/// </summary>
	protected override void OnAnimationEvent(string eventName)
	{
		if (IsCurrentSpecial(SPECIAL_ATTACK1_NAME))
		{
			if (eventName == "CreateArrow")
			{
				CreateSpecialityBullet();
				SlowMotion(true);
				// currentSpecialShot counts the frost arrows created in this special.
				// AttackFinished resets it to 0.
				currentSpecialShot++;
				allowChangeAbilityDirection = true;
			}
			else if (eventName == "ShootArrow")
			{
				ShootArrow();
				SlowMotion(false);
				allowChangeAbilityDirection = false;
			}
			else if (eventName == "AttackFinished")
			{
				StopSpecial();
				currentSpecialShot = 0;
				allowChangeAbilityDirection = false;
			}
			return;
		}
		else if (IsCurrentSpecial(SPECIAL_ATTACK2_NAME))
		{
			if (eventName == "SpecialFinished")
			{
				StopSpecial();
				// The special ends first, and only then does ToGiant start the morph state.
				stateMachine.PushEvent("ToGiant");
			}
			return;
		}
		else if (IsCurrentSpecial(SPECIAL_ATTACK3_NAME))
		{
			if (eventName == "StartSpecial")
			{
				thirdAbility.Play(true);
			}
			if (eventName == "RangeAttack")
			{
				RangeAttack(CurrentSpecial["range"], 1f);
			}
			if (eventName == "SpecialFinished")
			{
				// Percentincrease and duration come from the current special's data at the moment
				// the animation finishes.
				StartThirdAbility(CurrentSpecial["percentincrease"], CurrentSpecial["duration"]);
				StopSpecial();
			}
			return;
		}
		else if (eventName == "ShootArrow")
		{
			// Returns when no bullet has been created or it has already been fired.
			if (_bulletObject == null)
			{
				return;
			}

			WizardBullet bullet = _bulletObject.GetComponent<WizardBullet>();
			if (InState("take"))
			{
				// In the "take" state, the shot goes at the destructible object stored in the
				// state machine and not at an enemy.
				DestructableObject obj = (stateMachine["destructableObj"] as GameObject).GetComponent<DestructableObject>();

				bullet.Shoot(this, obj);
			}
			else
			{
				bullet.onArrowHit += OnArrowHit;
				bullet.Shoot(this, rangeAutoAim, targetEnemy);
				// Combo step 3 adds the trail and the spike row, and step 4 also adds the spike
				// nova.
				if (attack == 3 || attack == 4)
				{
					bullet.ShowTail();
					bullet.ShowSpikesRow();

					if (attack == 4)
					{
						bullet.ShowSpikeNova();
					}
				}
			}
			_bulletObject = null;
			return;
		}
		else if (eventName == "MorphFinished")
		{
			// Clearing first keeps a single OnMorphFinished queued. Unlike the other branches,
			// this one goes on to base.OnAnimationEvent.
			stateMachine.ClearEvent("OnMorphFinished");
			stateMachine.PushEvent("OnMorphFinished");
		}
		base.OnAnimationEvent(eventName);
	}

	/// <summary>
	/// Melee used while in giant form. Damage is the giant special's "damage", dealt to enemies
	/// within attackRange whose position is inside attackAngle (120 while giant). Step 3 adds a
	/// ground crack.
	/// </summary>
	private void GolemAttack()
	{
		Special attackSpecial = GetSpecialByName(SPECIAL_ATTACK2_NAME);
		float attackPower = attackSpecial["damage"];

		List<BaseUnit> enemies = enemiesCollector.FindEnemiesInRange(attackRange);

		foreach (BaseUnit enemy in enemies)
		{
			if (InAttackSector(enemy.transform.position, attackAngle))
			{
				ApplyDamageOnUnit(enemy, attackPower, knockBackPower, 1f);
			}
		}

		if (attack == 3)
		{
			AnimateCrack();
		}
	}

	private void AnimateCrack()
	{
		GameObject crack = (GameObject) Instantiate(giantCrackEffect);
		Vector3 position = transform.position;
		// The crack appears 1.5 units in front of the unit.
		crack.transform.position = position + transform.forward*1.5f;
		crack.transform.parent = DynamicObjectController.DynamicObject;
		GroundCrackEffect drawin = crack.GetComponent<GroundCrackEffect>();
		drawin.PlayEffect();
	}

	protected override void AttackEnemies()
	{
		if (isGiant)
		{
			GolemAttack();
		}
		else
		{
			// The mage's area attack uses full knockback, except on step 4, which uses a quarter.
			float knockBackRate = 1;
			if (attack == 4)
			{
				knockBackRate = 0.25f;
			}
			RangeAttackFromPosition(transform.position, attackRange, knockBackPower, knockBackRate);
		}
	}

	protected override void OnArrowHit(BaseUnit target, Bullet bullet)
	{
		// Frost arrows take their damage and knockback from the iceshards special. This local
		// knockBackPower hides the unit field of the same name.
		if (bullet is WizardBulletSpeciality)
		{
			float attackPower = GetSpecialByName(SPECIAL_ATTACK1_NAME)["damage"];
			float knockBackPower = GetSpecialByName(SPECIAL_ATTACK1_NAME)["knockback"];
			
			ApplyDamageOnUnit(target, attackPower, knockBackPower, 1f);
		}
		else if (bullet is WizardBullet)
		{
			// Normal bullets hit everything within 2.0 of the struck target, using the unit's own
			// knockBackPower.
			RangeAttackFromPosition(target.transform.position, 2.0f, knockBackPower, 1f);
		}
		else
		{
			base.OnArrowHit(target, bullet);
		}
	}

	public override bool ApplyDamage(float damage, Vector3 knockDirection, float knockPower, BaseUnit aggressor)
	{
		// The scream plays only when base reports that the unit died.
		bool died = base.ApplyDamage(damage, knockDirection, knockPower, aggressor);
		if (died)
		{
			soundEffects.PlaySFX("ScreamDamageSFX");
		}
		return died;
	}

	/// <summary>
	/// Pushes ToMage, then restarts the comeback effect from an empty particle system.
	/// </summary>
	private void MorphBack()
	{
		stateMachine.PushEvent("ToMage");
		mageComeBackEffect.Stop();
		mageComeBackEffect.Clear();
		mageComeBackEffect.Play(true);
	}
}

public class WizardBullet : Bullet
{

	public ParticleSystem trail;
	public ParticleSystem spikesRow;
	public ParticleSystem spikeNova;
	public ParticleSystem splashBullet;
	public GameObject iceSpear;

	/// <summary>
	/// Effect objects start hidden. Shoot shows the spear, and the combo-step methods turn on the
	/// trail, spike row and nova.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		trail.gameObject.SetActive(false);
		iceSpear.SetActive(false);
		spikesRow.gameObject.SetActive(false);
		splashBullet.gameObject.SetActive(false);
	}

	public override void Shoot(BaseUnit shooter, bool autoAim, BaseUnit target)
	{
		base.Shoot(shooter, autoAim, target);

		ShowIceSpear();
	}

	public void ShowIceSpear()
	{
		iceSpear.SetActive(true);
	}

	public void ShowTail()
	{
		trail.gameObject.SetActive(true);
		trail.Play();
	}

	public void ShowSpikesRow()
	{
		spikesRow.gameObject.SetActive(true);
		spikesRow.Play(true);
	}

	public void ShowSpikeNova()
	{
		spikeNova.gameObject.SetActive(true);
		spikeNova.Play(true);
	}

	protected override void UnitHit()
	{
		// On a hit, the tween stops and the collider and effects are turned off. The object is
		// destroyed after 3 s while the splash plays. The callback runs only when there is both a
		// target and a subscriber.
		iTween.Stop(gameObject);

		StopEffects();

		DestroyWithDelay(3f);
		splashBullet.gameObject.SetActive(true);
		splashBullet.enableEmission = true;
		splashBullet.Play(true);
		if (_target != null && onArrowHit != null)
		{
			onArrowHit(_target, this);
		}
	}

	protected override void StopEffects()
	{
		bulletCollider.enabled = false;
		iceSpear.SetActive(false);
		spikesRow.enableEmission = false;
		trail.enableEmission = false;
	}
}

public class WizardBulletSpeciality : Bullet
{
	public ParticleSystem fxArrow;

	/// <summary>
	/// Skips base.Shoot. It sets the shooter and target itself and sends the arrow in a straight
	/// line to a point speed×5 ahead over 5 s, calling "Missed" when the tween completes. With a
	/// speed of 4, that point is 20 units away.
	/// </summary>
	public override void Shoot(BaseUnit shooter, bool autoAim, BaseUnit target)
	{
		_shooter = shooter;
		_target = target;
		float speedArrow = speed*5;
		bulletCollider.enabled = true;
		transform.parent = ArrowParent;
		fxArrow.enableEmission = false;
		transform.rotation = Quaternion.LookRotation(shooter.transform.forward, shooter.transform.up);
		iTween.MoveTo(gameObject, iTween.Hash("position", shooter.transform.forward*speedArrow + shooter.transform.position, "lookahead", 1, "time", 5f,
			"easetype", iTween.EaseType.linear, "space", Space.World, "oncomplete", "Missed"));
		PlayEffects();
	}

	/// <summary>
	/// A hit only raises onArrowHit. The arrow keeps moving and is not destroyed here.
	/// </summary>
	protected override void UnitHit()
	{
		if (onArrowHit != null)
		{
			onArrowHit(_target, this);
		}
	}
}

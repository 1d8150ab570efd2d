/*
 * Makes the melee special play attack1 and deal damage with the special's knockback and multiplier
 * on ApplyDamage. The special ends when the animation finishes; any other special uses the base
 * behavior.
 */
using UnityEngine;
public class OgreMongolBoss : BaseAttackBoss
{
	protected override void StartSpecial()
	{
		if (IsCurrentSpecial("MeleeSpecial"))
		{
			PlayAnimation("attack1");
		}
		else
		{
			base.StartSpecial();
		}
	}

	protected override void OnAnimationEvent(string eventName)
	{
		if (IsCurrentSpecial("MeleeSpecial"))
		{
			if (eventName == "ApplyDamage")
			{
				AttackEnemies((float)CurrentSpecial["knockback"], (float)CurrentSpecial["damageMultiplier"]);
			}

			if (eventName == "AttackFinished")
			{
				StopSpecial();
			}
		}
		else
		{
			base.OnAnimationEvent(eventName);
		}
	}
}

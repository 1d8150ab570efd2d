/*
 * Gives a networked boss that may do a melee sweep. ChooseSpecial picks the sweep about half the
 * time, and only with a hero in attack range. The "ApplyDamage" animation event then hits around
 * it using the special's range, knockback and damage settings.
 */
using UnityEngine;

public class SlimNazgulBoss : MovingNetworkBoss
{
	protected override void OnPhotonInstantiate(PhotonMessageInfo info)
	{
		base.OnPhotonInstantiate(info);
		nickNamePanel.nickNameLabel.text = Language.Get("NPC:SlimNazgulNickName");
	}

	protected override Special ChooseSpecial(ref int param)
	{
		// The parameter is left at 0, because the sweep needs no target. A failed roll or an empty
		// range returns null, and no special starts.
		if (Random.Range(0f, 1f) < 0.5f 
		    && enemiesCollector.FindEnemiesInRangeFromPosition(transform.position, attackRange, searchEnemyTypes).Count > 0) {
			return GetSpecialByName("AroundAttackSpecial");
		}
		
		return null;
	}
	
	protected override void StartSpecial()
	{
		base.StartSpecial();
		if (IsCurrentSpecial("AroundAttackSpecial")) {
			PlayAnimation(
				"special_melee1"
				);
		}
	}
	
	protected override void OnAnimationEvent(string eventName)
	{
		if (IsCurrentSpecial("AroundAttackSpecial")) {
			if (eventName == "ApplyDamage") {

				float rangeAttack = CurrentSpecial["range"];
				float knockbackPower = CurrentSpecial["knockback"];
				float damageMultiplier = CurrentSpecial["damageMultiplier"];
				// Range, knockback and damage multiplier are all read from the current special's
				// settings.
				this.RangeAttack(rangeAttack, knockbackPower, damageMultiplier);
			}

			if (eventName == "AttackFinished"){
				StopSpecial();
			}
		} else {
			base.OnAnimationEvent(eventName);
		}
	}
}

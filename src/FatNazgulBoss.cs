/*
 * Gives a boss one special, an explosion on a cooldown. ChooseSpecial offers it only once the
 * cooldown has passed since its last use. StartSpecial plays its animation and particles, and
 * animation events apply area damage and then end it. The last-use time travels in the Photon
 * stream, so every client shares it.
 */
using Epic.DataCommon.Helpers;
using UnityEngine;
using Util = Epic.DataCommon.Helpers.Util;
public class FatNazgulBoss : MovingNetworkBoss {

	public ParticleSystem explosionEffect;

	private int lastExplosionSpecial;

	protected override void OnPhotonInstantiate(PhotonMessageInfo info)
	{
		base.OnPhotonInstantiate(info);
		nickNamePanel.nickNameLabel.text = Language.Get("NPC:FatNazgulNickName");
		lastExplosionSpecial = Util.Now;
	}

	protected override void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		base.OnPhotonSerializeView(stream, info);
		if (stream.isWriting)
		{
			stream.SendNext(lastExplosionSpecial);
		}
		else
		{
			lastExplosionSpecial = (int)stream.ReceiveNext();
		}
	}

	protected override Special ChooseSpecial(ref int param)
	{
		var explosion = GetSpecialByName("ExplosionSpecial");
		// Returning null means no special this time. The timestamp is reset only when the
		// explosion is picked, so the cooldown counts from each start.
		if (Util.Now - lastExplosionSpecial > explosion.cooldown)
		{
			lastExplosionSpecial = Util.Now;
			return explosion;
		}
		return null;
	}

	protected override void StartSpecial()
	{
		base.StartSpecial();
		if (IsCurrentSpecial("ExplosionSpecial"))
		{
			PlayAnimation("explosion");
			explosionEffect.Play(true);
		}
	}

	protected override void OnAnimationEvent(string eventName)
	{
		if (IsCurrentSpecial("ExplosionSpecial"))
		{
			if (eventName == "ApplyDamage")
			{
				RangeAttack(CurrentSpecial["range"], CurrentSpecial["knockback"], CurrentSpecial["damageMultiplier"]);
			}
			if (eventName == "AttackFinished")
			{
				StopSpecial();
			}
		}
		else
			base.OnAnimationEvent(eventName);
	}
}

/*
 * A weapon smith NPC. Its craft object is shown only when base.Awake's random idle animation is
 * "idle2". Every listed effect plays on the "Started" animation event.
 */
using System.Collections.Generic;
using Epic.DataCommon.Types;
using UnityEngine;

public class NPCWeaponSmith : NPC
{
	public GameObject craftObject;
    public GameObject anvil;
	public List<ParticleSystem> effects;
    public ParticleSystem sparkEffect;
    public ParticleSystem shinekEffect;
    public ParticleSystem succesFX1;
    public ParticleSystem succesFX2;
    public ParticleSystem succesFX3;
    public ParticleSystem failFX1;
    public ParticleSystem failFX2;

	protected override void Awake()
	{
		base.Awake();
		if (animationRunner != null)
		{
			// base.Awake must run first, because it picks and plays the idle animation whose name
			// is checked here.
			ActivateCraftObject(animationRunner.currentAnimationName.Equals("idle2"));
		}
	}

	public override void OnAnimationEvent(string animName)
	{
		if (animName.Equals("Started"))
		{
			foreach (ParticleSystem eff in effects)
			{
				eff.Play();
			}
		}
	}

	public void ActivateCraftObject(bool active)
	{
		craftObject.SetActive(active);
	}
}

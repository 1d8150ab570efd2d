/*
 * Adds a charge-up to Teleport: when the hero enters, the particles intensify and StartTeleport is
 * scheduled after 2 seconds, while leaving cancels it and restores the idle particle settings.
 */
using UnityEngine;

public class HomeTeleport : Teleport
{
	public ParticleSystem chargeTeleportEffect;
	public ParticleSystem additionParticle;

	protected override void OnTriggerEnter (Collider other)
	{
		base.OnTriggerEnter (other);

		if(other.GetComponent<Hero>() != null)
		{
			chargeTeleportEffect.emissionRate = 200f;
			chargeTeleportEffect.startLifetime = 1f;

			additionParticle.emissionRate = 300f;
			additionParticle.startSpeed = 0.35f;

			Invoke("StartTeleport", 2f);
		}
	}

	protected override void OnTriggerExit (Collider other)
	{
		base.OnTriggerExit (other);

		if(other.GetComponent<Hero>() != null)
		{
			CancelInvoke ("StartTeleport");

			chargeTeleportEffect.emissionRate = 50f;
			chargeTeleportEffect.startLifetime = 1.5f;

			additionParticle.emissionRate = 30f;
			additionParticle.startSpeed = 0f;
		}
	}
	
	private void StartTeleport()
	{
		// Re-checks every 2 seconds for as long as ScreenController.ScreenShows is true, and
		// starts DoTeleport only once it is false.
		if(ScreenController.ScreenShows)
		{
			Invoke("StartTeleport", 2f);
		}
		else
		{
			StartCoroutine ("DoTeleport");
		}
	}
}

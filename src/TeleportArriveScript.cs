/*
 * Plays a teleport arrival sequence as a coroutine. It calls UIManager.Fade, switches to a
 * cinematic camera, and hides each hero character while a particle effect plays at its position.
 * It then shows the characters again, fades back, and restores the camera. Finally
 * TeleportFinished walks the hero to a random arrival point and re-enables the teleport collider.
 */
using System.Collections;
using UnityEngine;

/**
 * 	This class is a base class for implementing the teleport arrive animation
 */
public class TeleportArriveScript : MonoBehaviour
{
	public Teleport teleport;
	public ParticleSystem teleportEffectPrefab;
	public Transform[] heroPositionAfterTeleport;

	public virtual void PlayScript()
	{
		StartCoroutine(Do());
	}

	protected virtual IEnumerator Do()
	{
		CinematicCameraAction startCinematicCamera = new CinematicCameraAction(Camera.main, true, true);
		CinematicCameraAction stopCinematicCamera = new CinematicCameraAction(Camera.main, false, false);
		UIManager.Fade(false, true);
		// The position is forced here and released by ForcePositionStop after the camera stops,
		// 2.5 seconds of waits later.
		Hero.Unit.ForceCurrentPosition();

		startCinematicCamera.Perform();
		
		foreach (var character in Hero.Characters)
		{
			character.gameObject.SetActive(false);
			
			ParticleSystem teleportEffect = Instantiate(teleportEffectPrefab, character.transform.position,
														Quaternion.Euler(-90, 0, 0)) as  ParticleSystem;
			teleportEffect.transform.parent = DynamicObjectController.DynamicObject;
			teleportEffect.Play();
			// Each effect is parented under the dynamic object root and destroyed after 4 seconds,
			// so it outlives the 2.5-second sequence.
			Destroy(teleportEffect.gameObject, 4.0f);
		}

		yield return new WaitForSeconds(1.0F);
		
		foreach (var character in Hero.Characters)
		{
			character.gameObject.SetActive(true);
		}

		yield return new WaitForSeconds(1.0F);

		UIManager.Fade(true, false);
		
		yield return new WaitForSeconds(0.5F);
		
		stopCinematicCamera.Perform();
		Hero.Unit.ForcePositionStop();
		
		yield return StartCoroutine(TeleportFinished());
	}

	protected virtual IEnumerator TeleportFinished()
	{
		// An empty array skips the walk and goes straight to re-enabling the collider.
		if (heroPositionAfterTeleport.Length > 0)
		{
			var tran = heroPositionAfterTeleport[Random.Range(0, heroPositionAfterTeleport.Length)];
			
			// Compares only rounded distances from the world origin, so different points at equal
			// distance count as already reached. For example, (5,0,0) and (0,0,5) both round to 5.
			if (Mathf.Round(Hero.Position.magnitude) != Mathf.Round(tran.position.magnitude))
			{
				Hero.Unit.ForcePosition(tran);
				
				// Waits the distance divided by 4, so 12 units gives 3 seconds. Hero.Unit is
				// checked again before use after the wait.
				yield return new WaitForSeconds(Vector3.Distance(Hero.Unit.transform.position, tran.position)/4.0F);
				
				if (Hero.Unit != null)
				{
					Hero.Unit.ForcePositionStop();
				}
			}
			
		}
		
		if (teleport != null)
		{
			teleport.collider.enabled = true;
		}
	}
}

/*
 * Teleports the hero's characters: trigger callbacks track whether the hero is inside, and
 * DoTeleport, started by subclasses such as HomeTeleport, moves each character to a target, plays
 * effects, hides them, then shows victory or loads sceneLoadName.
 */
using UnityEngine;
using System.Collections;

public class Teleport : MonoBehaviour
{
	public ParticleSystem teleportEffectPrefab;
	public Transform[] teleportPositions;
	public string sceneLoadName;
	public bool isFinishLevelTeleport;

	protected bool insideTeleport;
	
	protected virtual void OnTriggerEnter (Collider other)
	{
		if(other.GetComponent<Hero>() != null)
		{
			insideTeleport = true;
		}
	}

	protected virtual void OnTriggerStay (Collider other)
	{
		if(other.GetComponent<Hero>() != null)
		{
			insideTeleport = true;
		}
	}
	
	protected virtual void OnTriggerExit (Collider other)
	{
		if(other.GetComponent<Hero>() != null)
		{
			insideTeleport = false;
		}

	}

	protected virtual IEnumerator DoTeleport()
	{
		int tempInt = 0;

		foreach(BaseCharacter character in Hero.Characters)
		{
			// Assigns positions in character order, so teleportPositions needs at least one entry
			// per character.
			character.unit.ForcePosition(teleportPositions[tempInt++]);
		}

		// Example: 5 units at agent speed 2.5 gives 2 s, plus the 0.5 s margin below.
		float delay = Vector3.Distance (teleportPositions[0].position, Hero.Position) / Hero.Unit.navMeshAgent.speed;
		yield return new WaitForSeconds (delay + 0.5f);

		foreach(Transform tran in teleportPositions)
		{
			ParticleSystem effect = Instantiate (teleportEffectPrefab, tran.position, Quaternion.Euler (new Vector3 (-90f, 0, 0))) as ParticleSystem;
			effect.Play ();
		}

		yield return new WaitForSeconds (1f);

		foreach(BaseCharacter character in Hero.Characters)
		{
			character.gameObject.SetActive (false);
		}
		
		yield return new WaitForSeconds (0.2f);

		// Finish-level teleports end the level in place instead of loading sceneLoadName.
		if(isFinishLevelTeleport)
		{
			this.gameObject.SetActive (false);
			BaseGameManager.current.ShowVictory ();
		}
		else
		{
			SceneLoader.LoadScene (sceneLoadName, true);
		}
	}
}

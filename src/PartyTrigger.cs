/*
 * Counts the Hero and Buddy colliders inside the trigger. Once that count exceeds the number of
 * living buddies in Hero.party, it sends the configured message to gameManager and destroys
 * itself.
 */
using UnityEngine;

public class PartyTrigger : MonoBehaviour
{
	public GameObject gameManager;
	public string message;
	
	protected bool once = false;
	
	private int buddyCount = 0;

	protected virtual void OnTriggerEnter(Collider other)
	{
		if (once)
		{
			return;
		}
		if (other.GetComponent<Hero>() != null || other.GetComponent<Buddy>() != null)
		{
			buddyCount++;
		}
	}

	void OnTriggerExit(Collider other)
	{
		if (other.GetComponent<Hero>() != null || other.GetComponent<Buddy>() != null)
		{
			buddyCount--;
		}
	}

	void OnTriggerStay(Collider other)
	{
		// With two living buddies, three colliders must be inside.
		if (!once && buddyCount > AliveBuddiesCount())
		{
			once = true;
			gameManager.SendMessage(message);
			gameObject.collider.enabled = false;
			Destroy(gameObject);
		}
	}
	
	static int AliveBuddiesCount()
	{
		int output = 0;
		foreach (Buddy p in Hero.party)
		{
			if (!p.unit.IsDead)
			{
				output++;
			}
		}
		return output;
	}
}

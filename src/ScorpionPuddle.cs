/*
 * A timed damage zone. Its trigger collider is off for startDelay, on until duration plus
 * endDelay, and the object is removed after all three delays. A character entering gets a 0.1 s
 * grace, then is hit through onPuddleAttack at most once per second while it stays, tracked by
 * instance id.
 */
using UnityEngine;

public delegate void OnPuddleAttack(BaseUnit unit);

public class ScorpionPuddle : MonoBehaviour
{
	public OnPuddleAttack onPuddleAttack;
	public float startDelay = 0.5f;
	public float endDelay = 1f;
	public float duration = 7f;

	System.Collections.Generic.Dictionary<int, float> cooldowns = new System.Collections.Generic.Dictionary<int, float>();

	void Awake()
	{
		collider.enabled = false;
		Invoke("TurnOn", startDelay);
		// With the defaults the puddle is on at 0.5 s, off at 8 s and destroyed at 8.5 s.
		Invoke("TurnOff", duration + endDelay);
		Destroy(gameObject, startDelay + endDelay + duration);
	}

	private void TurnOn()
	{
		collider.enabled = true;
	}

	private void TurnOff()
	{
		collider.enabled = false;
	}

	void OnTriggerEnter(Collider other)
	{
		var character = other.gameObject.GetComponent<BaseCharacter>();

		if (character != null) {
			int id = other.gameObject.GetInstanceID();

			if (cooldowns.ContainsKey(id))
			{
				// Re-entering resets the grace, so the next hit lands 0.1 s after each entry.
				cooldowns[id] = Time.time + 0.1f;
			}
			else
			{
				cooldowns.Add(id, Time.time + 0.1f);
			}
		}
	}

	void OnTriggerStay(Collider other)
	{
		BaseCharacter character = other.gameObject.GetComponent<BaseCharacter>();
		int id = other.gameObject.GetInstanceID();

		// A character is hit only if it has an entry and its cooldown time has passed; each hit
		// pushes that time 1 s ahead.
		if (character != null && cooldowns.ContainsKey(id) && character.unit.hp >= 0 && Time.time - cooldowns[id] > 0f)
		{
			if (onPuddleAttack != null) onPuddleAttack(character.unit);
			cooldowns[id] = Time.time + 1f;
		}
	}
}

/*
 * Sends StartTutorialDialog to receiver the first time a Hero enters.
 */
using UnityEngine;

public class TutorialTrigger : MonoBehaviour
{
	public GameObject receiver;
	
	void OnTriggerEnter(Collider other)
	{
		if (!once && other.gameObject.GetComponent<Hero>() != null)
		{
			once = true;
			receiver.SendMessage("StartTutorialDialog");
		}
	}

	private bool once;
}

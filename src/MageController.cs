/*
 * Plays a mage's "portal" animation on request and switches to "idle" one second after the runner
 * reports PortalEnd. StartTeleport must run first, because it fetches the runner and subscribes to
 * its events.
 */
using UnityEngine;

public class MageController : MonoBehaviour
{
    private BaseUnitAnimationRunner animationRunner;
    public GameObject dialogTrigger; 

	public void StartTeleport()
	{
		animationRunner = gameObject.GetComponentInChildren<BaseUnitAnimationRunner>();
		animationRunner.RefreshAnimation();
		animationRunner.onAnimationEvent += OnAnimationEvent;
		animationRunner.Play("portal");
	}

	private void OnAnimationEvent(string eventName)
	{
		if (eventName== "PortalEnd")
		{
			Invoke("PlayIdleAnimation", 1f);
		}
	}

    private void PlayIdleAnimation()
    {
        animationRunner.Play("idle");
    }
}

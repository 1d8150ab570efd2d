/*
 * A crystal that, on pickup, restores health or mana by a fraction to every party buddy and to the
 * hero, posts a matching notification, hides itself and is destroyed. Start schedules the trigger,
 * the idle animation and, for crystals that are not persistent, a timed fade and destroy.
 */
using UnityEngine;
using System.Collections;

public class CrystalController : BaseLootItem
{
    public bool isPersistant = false;
    public GameObject effects;
    public GameObject halo;
    public Lootable type;
    /// <summary>
    /// Passed unchanged to HealPercent or RestoreManaPercent; 0.15 by default.
    /// </summary>
    public float percent = 0.15f;
    public float timeToDestroy = 20f;

    public override void PickUpLoot()
    {
        // Any type other than Health takes the mana branch.
        if(type == Lootable.Health)
        {
            foreach(Buddy b in Hero.party)
            {
                b.HealPercent(percent);
            }
            Hero.instance.HealPercent(percent);

            DelegateNotificationCenter.DefaultCenter.PostNotification(new NotificationCenter.Notification(this, "OnCrystalHpTake"));
        }
        else
        {
            foreach(Buddy b in Hero.party)
            {
                b.RestoreManaPercent(percent);
            }
            Hero.instance.RestoreManaPercent(percent);

            DelegateNotificationCenter.DefaultCenter.PostNotification(new NotificationCenter.Notification(this, "OnCrystalMpTake"));
        }

        Renderer rend = anim.GetComponent<Renderer>();
        effects.particleSystem.enableEmission = false;
        halo.SetActive(false);
        rend.enabled = false;

        Destroy(gameObject, 0.5f);
    }

    public override void Start()
    {
        // Start does not call base.Start; it schedules Trigger by name 0.92 s after it runs.
        Invoke("Trigger", 0.92f);
        // Idle starts once the first clip has had time to finish.
        Invoke("StartAdditionAnimation", anim.clip.length);
        if(!isPersistant)
        {
            StartCoroutine("PreDestroy", timeToDestroy);
        }
    }

    /// <summary>
    /// Hides the visuals one second before the end, then destroys the object: with a delay of 20,
    /// it hides at 19 s and destroys at 20 s.
    /// </summary>
    public IEnumerator PreDestroy(float delay)
    {
        Renderer rend = anim.GetComponent<Renderer>();
        yield return new WaitForSeconds(delay - 1f);
        halo.SetActive(false);
        rend.enabled = false;
        effects.particleSystem.enableEmission = false;
        yield return new WaitForSeconds(1f);
        Destroy(gameObject);
    }

    private void StartAdditionAnimation()
    {
        // Plays idle only if the Animation has a clip by that name.
        if(anim["idle"] != null)
        {
            anim.Play("idle");
        }
    }
}

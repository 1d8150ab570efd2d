/*
 * Runs a spin effect that lasts about six seconds. Every particle system under axeEffect, itself
 * included, stops emitting after 3 s. Meanwhile iTween turns the object one full turn about y over
 * 6.1 s, then it is destroyed, which gives the last particles 3.1 s to fade.
 */
using UnityEngine;
using System.Collections;

public class AxeManEscapeAbilityEffect : MonoBehaviour, IEffect {

    public ParticleSystem axeEffect;

    //**********************************************************************
	// Methods - Generic
    //**********************************************************************
    public void PlayEffect()
    {
        float duration = 3;

        var particles = axeEffect.GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem part in particles)
        {
            StartCoroutine(StopEmmition(part, duration));
        }

        iTween.RotateBy(gameObject, new Vector3(0,1,0), (2 * duration) + 0.1f);
        Destroy(gameObject, (2 * duration) + 0.1f);
    }

    private IEnumerator StopEmmition(ParticleSystem part, float duration)
    {
        yield return new WaitForSeconds(duration);
        // Stopping emission rather than the system lets live particles finish.
        part.enableEmission = false;
    }
}

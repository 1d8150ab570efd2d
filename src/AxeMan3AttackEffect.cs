/*
 * Plays one axe particle burst, then destroys its own object once emission and the last particles
 * have finished.
 */
using UnityEngine;

public class AxeMan3AttackEffect : MonoBehaviour, IEffect
{
    public ParticleSystem axeEffect;
    private float _effectDuration;

    //**********************************************************************
	// Methods - Generic
    //**********************************************************************
    public void PlayEffect()
    {
        axeEffect.Play();
        // With a duration of 1 s and a lifetime of 0.5 s, removal comes at 1.5 s.
        Destroy(gameObject, axeEffect.duration + axeEffect.startLifetime);
    }
}

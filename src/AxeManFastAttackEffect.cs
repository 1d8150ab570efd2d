/*
 * Spawned by the fast attack, it plays particles, opens a damage trigger for a set window and
 * reports each accepted enemy that enters through onFastAttackHit. The effect lasts for the
 * duration, start delay and lifetime added together, and emission stops after the duration and
 * delay so the remaining particles can fade.
 */
using UnityEngine;
using System.Collections;

public class AxeManFastAttackEffect : MonoBehaviour, IEffect
{
    public ParticleSystem axeEffect;
    private float _effectDuration;

    [HideInInspector]
    public BaseUnit heroUnit;
    public delegate void OnFastAttackHit(BaseUnit target);
    public OnFastAttackHit onFastAttackHit;
    
    //**********************************************************************
	// Methods - Generic
    //**********************************************************************
    public void PlayEffect()
    {
        _effectDuration = axeEffect.duration + axeEffect.startDelay + axeEffect.startLifetime;
        StartCoroutine(StopParticleEmisiion());
        // The collider is on from 0.3 s until 0.6 s before the end; with a total of 2 s the window
        // runs from 0.3 s to 1.4 s.
        StartCoroutine(ActivateDamage(0.3f, _effectDuration - 0.9f));

        Destroy(gameObject, _effectDuration);
    }

    private IEnumerator StopParticleEmisiion()
    {
        yield return new WaitForSeconds(axeEffect.duration + axeEffect.startDelay);
        axeEffect.emissionRate = 0;
    }

    private IEnumerator ActivateDamage(float startDelay, float endDelay)
    {
        yield return new WaitForSeconds(startDelay);
        collider.enabled = true;
        yield return new WaitForSeconds(endDelay);
        collider.enabled = false;
    }

    //**********************************************************************
	// Core
    //**********************************************************************

    void OnTriggerEnter(Collider other)
    {
        BaseUnit enemy = other.GetComponent<BaseUnit>();
        if(enemy != null && heroUnit != null)
        {
            // A unit is reported each time it enters, so leaving and coming back in the window
            // hits it again.
            if(heroUnit.enemiesCollector.AcceptsUnit(enemy, null) && onFastAttackHit != null)
            {
                onFastAttackHit(enemy);
            }
        }
    }
}

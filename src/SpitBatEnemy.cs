/*
 * After base handling of the ApplyDamage event, spawns a spit particle effect one unit above the
 * bat, facing its way. The effect is destroyed after start lifetime plus duration plus start
 * delay, for example 1 + 2 + 0.5 = 3.5 seconds.
 */
using UnityEngine;

#pragma warning disable
public class SpitBatEnemy : BaseEnemy 
{
    public GameObject spitEffectPrefab;

    protected override void OnAnimationEvent(string eventName) 
    {
        base.OnAnimationEvent(eventName);
        if (eventName == "ApplyDamage") 
        {
            GameObject spitEffect = Instantiate(spitEffectPrefab, transform.position + new Vector3(0,1f,0), transform.rotation) as GameObject;
            ParticleSystem particle = (ParticleSystem)spitEffect.GetComponent<ParticleSystem>();
            Destroy(spitEffect, particle.startLifetime + particle.duration + particle.startDelay);
        }
    }
}

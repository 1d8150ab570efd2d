/*
 * Timed visual buff that runs its own clock rather than deriving from DurationBuff, so
 * Buff.AddBuff never replaces it. It spawns a prefab under the unit at a given local position and
 * rotation and plays every child particle system. When time runs out it stops emission and lets
 * the object linger before destruction.
 */
using UnityEngine;
using System.Collections.Generic;

public class FireworkFunBuff : Buff
{
    private GameObject effectObject;
    private List<ParticleSystem> effects = new List<ParticleSystem>();

    private float startTime;
    private float duration;

    public FireworkFunBuff(BaseUnit unit, float duration, string effectPath, Vector3 effectPosition, Vector3 effectRotation)
    {
        startTime = Time.time;
        this.duration = duration;

        GameObject effectPrefab = Resources.Load(effectPath) as GameObject;
        effectObject = GameObject.Instantiate(effectPrefab) as GameObject;
        effectObject.transform.parent = unit.transform;
        effectObject.transform.localPosition = effectPosition;
        effectObject.transform.localRotation = Quaternion.Euler(effectRotation);

        effects.AddRange(effectObject.GetComponentsInChildren<ParticleSystem>());
        foreach (ParticleSystem system in effects)
            system.Play(true);
    }

    protected override bool Update()
    {
        if (Time.time - startTime < duration)
            return true;

        // Emission stops first and destruction waits 5 seconds, so live particles finish.
        // Returning false makes CheckBuffs remove the buff.
        foreach (ParticleSystem system in effects)
            system.enableEmission = false;

        GameObject.Destroy(effectObject, 5f);
        return false;
    }
}

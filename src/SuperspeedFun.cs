/*
 * SpeedBuff that passes no aura or ground paths to its base and instead spawns its own effect
 * prefab half a unit above the unit's origin. The object also goes into the inherited effects
 * list, so removal and ClearBuff handle it too. On expiry, emission stops and the object is
 * destroyed a second later.
 */
using System.Collections.Generic;
using UnityEngine;

public class SuperspeedFun : SpeedBuff
{
    private GameObject effectObject;
    private List<ParticleSystem> sonicEffects = new List<ParticleSystem>();

    public SuperspeedFun(BaseUnit unit, float duration, float speedModifier, StatsBonus bonus, string effectPath)
        : base(unit, duration, speedModifier, bonus, null, null)
    {
        GameObject effectPrefab = Resources.Load(effectPath) as GameObject;
        effectObject = GameObject.Instantiate(effectPrefab) as GameObject;

        // The particle systems are gathered right after instantiation so ApplyOnEnd can stop their
        // emission later.
        sonicEffects.AddRange(effectObject.GetComponentsInChildren<ParticleSystem>());

        effectObject.transform.parent = unit.transform;
        effectObject.transform.localPosition = new Vector3(0.0f, 0.5f, 0.0f);

        effects.Add(effectObject);
    }

    protected override void ApplyOnEnd(BaseUnit unit)
    {
        base.ApplyOnEnd(unit);
        
        foreach (ParticleSystem system in this.sonicEffects)
            system.enableEmission = false;

        // The one-second delay lets emitted particles fade before the object goes.
        GameObject.Destroy(effectObject, 1.0f);
    }
}

/*
 * Time-limited buff that spawns its visuals when created and expires a fixed span after Time.time
 * at creation. If a boss start effect loads, the visuals come from ScrollMagic.BossScrollAura,
 * otherwise from BaseAbility. The returned objects are kept so removal can clean them up.
 */
using UnityEngine;

public class DurationBuff : Buff
{
    public System.Collections.Generic.List<GameObject> effects = new System.Collections.Generic.List<GameObject>();
    public float duration;
    private float startTime;

    public DurationBuff(BaseUnit unit, float duration, string auraPrefabPath, string groundPrefabPath, string bossStartEffectPrefabPath = null)
    {
        GameObject auraPrefab = Resources.Load(auraPrefabPath) as GameObject;
        GameObject groundPrefab = Resources.Load(groundPrefabPath) as GameObject;
        GameObject bossStartEffectPrefab = Resources.Load(bossStartEffectPrefabPath) as GameObject;

        if (bossStartEffectPrefab != null)
            effects.AddRange(ScrollMagic.BossScrollAura(bossStartEffectPrefab, auraPrefab, unit, duration));
        else
            effects.AddRange(ScrollMagic.BaseAbility(auraPrefab, groundPrefab, unit, duration));

        this.startTime = Time.time;
        this.duration = duration;
    }

    protected override bool Update()
    {
        // Started at time 5 with duration 10, this reports false from time 15 onward.
        return (Time.time - startTime < duration);
    }

    public void ResetBuff(int newDuration)
    {
        // Keeps the longer of the new span and the whole seconds left, then restarts the clock.
        // For example, duration 10 with 3.7 s elapsed leaves 7, and max(8, 7) = 8.
        this.duration = Mathf.Max(newDuration, duration - (int)(Time.time - startTime));
        this.startTime = Time.time;
    }

    public override void ClearBuff(BaseUnit unit)
    {
        base.ClearBuff(unit);

        // Effects are destroyed at once here, unlike the two-second fade in Buff.AddBuff.
        foreach (GameObject effect in this.effects)
        {
            UnityEngine.Object.Destroy(effect);
        }
        this.effects.Clear();
    }
}

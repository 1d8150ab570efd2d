using System.Collections;
using UnityEngine;

/// <summary>
/// A trap of a level, set by the level's mobs; it tells whoever placed it when it is gone.
/// </summary>
public class BaseTrap : MonoBehaviour
{
    public delegate void OnTrapDestroy();

    [HideInInspector]
    public int level = 1;
    public OnTrapDestroy onTrapDestroy;

    protected virtual void Start()
    {
        LevelUp(level);
    }

    protected virtual void OnDestroy()
    {
    }

    protected virtual void LevelUp(int currentLevel)
    {
    }

    /// <summary>The trap's start after its delay: it hurts from now on, its effects on.</summary>
    protected virtual void TurnOnTrap()
    {
        collider.enabled = true;
        foreach (ParticleSystem effect in GetComponentsInChildren<ParticleSystem>())
        {
            effect.enableEmission = true;
        }
    }

    /// <summary>Waits the time, or less once no enemy is left alive.</summary>
    protected IEnumerator WaitForTimeOrUntilAllDeath(float time)
    {
        float endTime = Time.time + time;
        while (Time.time < endTime && BaseUnit.all.Exists(unit => unit.type == UnitType.Enemy && !unit.IsDead))
        {
            yield return null;
        }
    }
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A beast that charges: its "RunSpecial" runs straight ahead at the special's speed for its
/// distance, hitting every enemy in its way once with the special's knockback and damage multiplier;
/// StopRunSpecial ends the charge.
/// </summary>
public class BaseTaranBoss : BaseEnemy
{
    private float chargedDistance;
    private HashSet<BaseUnit> chargeHits = new HashSet<BaseUnit>();

    protected override void StartSpecial()
    {
        base.StartSpecial();
        if (IsCurrentSpecial("RunSpecial"))
        {
            chargedDistance = 0f;
            chargeHits.Clear();
        }
    }

    protected override void PerformSpecial()
    {
        base.PerformSpecial();
        if (!IsCurrentSpecial("RunSpecial"))
        {
            return;
        }

        Special charge = CurrentSpecial;
        Vector3 forward = transform.forward;
        forward.y = 0f;
        Vector3 wanted = transform.position + forward.normalized * charge["speed"] * Time.deltaTime;
        Vector3 reached = CorrectDestination(wanted);
        chargedDistance += Vector3.Distance(transform.position, reached);
        transform.position = reached;

        foreach (BaseUnit enemy in enemiesCollector.FindEnemiesInRange(attackRange))
        {
            if (chargeHits.Add(enemy))
            {
                ApplyDamageOnUnit(enemy, charge["knockback"], charge["damageMultiplier"]);
            }
        }

        // A wall in the way ends the charge early.
        if (chargedDistance >= charge["distance"] || reached != wanted)
        {
            StopRunSpecial();
        }
    }

    protected virtual void StopRunSpecial()
    {
        StopSpecial();
    }
}

using UnityEngine;

/// <summary>
/// A trap's hit on a unit: its damage times the multiplier, knocking the unit along the direction.
/// </summary>
public static class Trap
{
    public static void ApplyDamageOnUnit(BaseUnit unit, float damage, float knockback, Vector3 knockDirection, float damageMultiplier)
    {
        knockDirection.y = 0f;
        unit.ApplyDamage(damage * damageMultiplier, knockDirection.normalized, knockback, null);
    }
}

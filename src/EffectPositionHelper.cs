using UnityEngine;

/// <summary>
/// Keeps a part of an aura at its own height under the unit while the unit moves, jumps or flies.
/// </summary>
public class EffectPositionHelper : MonoBehaviour
{
    private BaseUnit unit;
    private float height;

    public void StartUpdatePosition(BaseUnit unit)
    {
        this.unit = unit;
        height = transform.position.y;
    }

    void LateUpdate()
    {
        if (unit != null)
        {
            Vector3 unitPosition = unit.transform.position;
            transform.position = new Vector3(unitPosition.x, height, unitPosition.z);
        }
    }
}

using UnityEngine;

/// <summary>
/// Sits on a trigger and tells whether its target stands inside it.
/// </summary>
public class TriggerTester : MonoBehaviour
{
    public GameObject Target;

    public bool IsInside()
    {
        return Target != null && DragonAttackTrigger.IsInside(collider, Target.transform.position);
    }
}

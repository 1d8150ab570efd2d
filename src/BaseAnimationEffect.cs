using UnityEngine;

/// <summary>
/// An effect that follows the unit's animations (weapon trails, dust): the unit's
/// BaseUnitAnimationRunner tells every effect below it when an animation starts and when it is left.
/// </summary>
public abstract class BaseAnimationEffect : MonoBehaviour
{
    protected virtual void Start()
    {
        // Nothing shows until an animation starts it.
        StopAnimation(string.Empty);
    }

    public abstract void StartAnimation(string name);

    public abstract void StopAnimation(string name);
}

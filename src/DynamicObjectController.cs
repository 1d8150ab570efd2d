using UnityEngine;

/// <summary>
/// The scene's parent for effects that must stay where they were made (cracks, taps, explosions)
/// rather than follow the unit that made them. Without one in the scene they go to the root.
/// </summary>
public class DynamicObjectController : MonoBehaviour
{
    public static Transform DynamicObject { get; private set; }

    void Awake()
    {
        DynamicObject = transform;
    }
}

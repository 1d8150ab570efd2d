using UnityEngine;

/// <summary>
/// A part of the HUD that may be switched off (by the tutorial or the UI toggle); it works only
/// while shown.
/// </summary>
public class MainUIElement : MonoBehaviour
{
    public bool IsActive()
    {
        return gameObject.activeInHierarchy;
    }
}

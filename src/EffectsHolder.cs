using UnityEngine;

/// <summary>
/// The particle effects that an item model carries (a glowing blade, burning wings). A copy shown
/// on a screen has them switched off.
/// </summary>
public class EffectsHolder : MonoBehaviour
{
    public GameObject[] effects;

    public void DisableEffects()
    {
        foreach (GameObject effect in effects)
        {
            effect.SetActive(false);
        }
    }
}

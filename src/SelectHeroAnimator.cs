using UnityEngine;

/// <summary>
/// Marks a hero model of the hero choice screen and gives the screen its animation runner.
/// </summary>
public class SelectHeroAnimator : MonoBehaviour
{
    public BaseUnitAnimationRunner animationRunner { get; private set; }

    void Awake()
    {
        animationRunner = GetComponentInChildren<BaseUnitAnimationRunner>();
    }
}

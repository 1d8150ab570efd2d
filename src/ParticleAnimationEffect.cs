using UnityEngine;

/// <summary>
/// A particle effect that plays while one animation of its unit plays, such as dust under running
/// feet.
/// </summary>
public class ParticleAnimationEffect : BaseAnimationEffect
{
    public ParticleSystem particleEffect;
    public string animationName = "run";

    public override void StartAnimation(string name)
    {
        if (name == animationName)
        {
            particleEffect.Play();
        }
    }

    public override void StopAnimation(string name)
    {
        particleEffect.Stop();
    }
}

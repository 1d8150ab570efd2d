using UnityEngine;

/// <summary>
/// Plays a unit's animations by name on the Animation of its model, and hands on the events that the
/// clips raise (through AnimationDelegate) to whoever listens. A play can be queued after a delay; any
/// later play, or InterruptDelaingPlay, drops it. The effects below the runner (weapon trails) hear
/// which animation starts and which is left.
/// </summary>
public class BaseUnitAnimationRunner : MonoBehaviour
{
    public delegate void AnimationEventHandler(string eventName);

    public string idleAnimationName = "idle";
    public string runAnimationName = "run";
    public string attackAnimationName = "attack";
    public string deathAnimationName = "death";
    public string evasionAnimationName = "evasion";

    public AnimationEventHandler onAnimationEvent;

    /// <summary>A second model (a cultist's head) that plays the same animations.</summary>
    public SubAnimationController subAnimationController { get; set; }

    public string currentAnimationName { get; private set; }

    private Animation modelAnimation;
    private string delayedAnimationName;
    private float delayedPlayTime;

    /// <summary>The Animation of the current model; found again after the model changes.</summary>
    public new Animation animation
    {
        get
        {
            if (modelAnimation == null)
            {
                RefreshAnimation();
            }
            return modelAnimation;
        }
    }

    public void RefreshAnimation()
    {
        modelAnimation = GetComponentInChildren<Animation>();
    }

    public bool HasAnimation(string name)
    {
        return animation != null && animation[name] != null;
    }

    /// <summary>Seconds that the clip takes at its current speed.</summary>
    public float AnimationDuration(string name)
    {
        AnimationState state = animation[name];
        return state.length / state.speed;
    }

    public void Play(string name)
    {
        InterruptDelaingPlay();
        BaseAnimationEffect[] effects = GetComponentsInChildren<BaseAnimationEffect>();
        foreach (BaseAnimationEffect effect in effects)
        {
            effect.StopAnimation(currentAnimationName ?? string.Empty);
        }

        currentAnimationName = name;
        animation.Play(name);
        if (subAnimationController != null)
        {
            subAnimationController.PlayAnimation(name);
        }

        foreach (BaseAnimationEffect effect in effects)
        {
            effect.StartAnimation(name);
        }
    }

    public void Play(string name, float delay)
    {
        delayedAnimationName = name;
        delayedPlayTime = Time.time + delay;
    }

    public void InterruptDelaingPlay()
    {
        delayedAnimationName = null;
    }

    public void OnAnimationEvent(string eventName)
    {
        if (onAnimationEvent != null)
        {
            onAnimationEvent(eventName);
        }
    }

    void Update()
    {
        if (delayedAnimationName != null && Time.time >= delayedPlayTime)
        {
            Play(delayedAnimationName);
        }
    }
}

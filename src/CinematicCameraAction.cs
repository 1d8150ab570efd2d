using FiniteStateMachineList;
using UnityEngine;

/// <summary>
/// Plays the camera's cinematic clip ("CameraCinematic") as a step of a script: forward to bring
/// the camera in, backward to take it back out; immediately jumps to where the clip ends.
/// </summary>
public class CinematicCameraAction : StateAction
{
    private readonly Camera camera;
    private readonly bool fadeIn;
    private readonly bool immediately;

    public CinematicCameraAction(Camera camera, bool fadeIn, bool immediately)
    {
        this.camera = camera;
        this.fadeIn = fadeIn;
        this.immediately = immediately;
    }

    public override bool Perform()
    {
        Animation animation = camera.GetComponent<Animation>();
        if (animation != null)
        {
            AnimationState cinematic = animation["CameraCinematic"];
            cinematic.speed = fadeIn ? 1 : -1;
            // Forward starts at 0 and backward at the end, unless the jump goes straight there.
            cinematic.time = fadeIn == immediately ? cinematic.length : 0;
            animation.Play();
        }
        return true;
    }
}

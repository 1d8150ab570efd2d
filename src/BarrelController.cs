/*
 * When the barrel breaks, plays the "Take 001" clip on every Animation on it or its children, then
 * runs the base crash logic and plays the crash sound.
 */
using UnityEngine;

public class BarrelController : DestructableObject
{
    public override void CrashObject()
    {
        Animation[] anims = gameObject.GetComponentsInChildren<Animation>();

        foreach(Animation a in anims)
        {
            a.Play("Take 001");
        }

        base.CrashObject();

        GetComponent<SoundEffects>().OnSoundEvent("BarrelCrash");
    }
}

using UnityEngine;

/// <summary>
/// A crack left on the ground by a heavy blow: its decal animation and dust play once, then it fades
/// out and is destroyed.
/// </summary>
public class GroundCrackEffect : MonoBehaviour
{
    public float lifeTime = 2f;

    public void PlayEffect()
    {
        Animation crackAnimation = GetComponentInChildren<Animation>();
        if (crackAnimation != null)
        {
            crackAnimation.Play();
        }
        foreach (ParticleSystem dust in GetComponentsInChildren<ParticleSystem>())
        {
            dust.Play();
        }
        iTween.FadeTo(gameObject, iTween.Hash("alpha", 0, "time", lifeTime));
        Destroy(gameObject, lifeTime);
    }
}

using UnityEngine;

/// <summary>
/// The blood splashes of the defeat screen: hidden until StartBlood shows and plays them.
/// </summary>
public class BloodGenerator : MonoBehaviour
{
    public ParticleSystem[] bloodEffects;

    public void StartBlood()
    {
        foreach (ParticleSystem blood in bloodEffects)
        {
            blood.gameObject.SetActive(true);
            blood.Play();
        }
    }
}

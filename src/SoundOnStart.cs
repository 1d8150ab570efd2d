using UnityEngine;

/// <summary>
/// Plays its clip once, delay seconds after the object starts.
/// </summary>
public class SoundOnStart : MonoBehaviour
{
    public AudioClip audioClip;
    public float delay;

    void Start()
    {
        if (audioClip != null)
        {
            Invoke("PlaySound", delay);
        }
    }

    private void PlaySound()
    {
        AudioSource source = audio;
        if (source != null)
        {
            source.PlayOneShot(audioClip, 1f);
        }
    }
}

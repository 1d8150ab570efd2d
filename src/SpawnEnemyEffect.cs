/*
 * Plays a spawn sound on creation. After DestroyEffect it waits one second, fades the ground
 * effect's tint alpha step by step, then destroys the whole object.
 */
using UnityEngine;

public class SpawnEnemyEffect : MonoBehaviour
{
    public GameObject _groundEffect;

    void Start()
    {
        SoundEffects soundEffects = GetComponent<SoundEffects>();

        if (soundEffects != null)
        {
            soundEffects.PlaySFX("SpawnSFX");
        }       
    }

    void Update()
    {
    }

    public void DestroyEffect()
    {
        Invoke("FadeOutEffect", 1F);
    }

    private void FadeOutEffect()
    {
        Color c = _groundEffect.renderer.material.GetColor("_TintColor");

        // Alpha drops 0.1 per step, each step rescheduled one frame's delta later, so starting
        // from 1 it takes about ten steps before the object is destroyed.
        if (c.a > 0)
        {
            c.a -= 0.1F;
            _groundEffect.renderer.material.SetColor("_TintColor", c);
        }
        else
        {
            Destroy(gameObject);
            return;
        }

        Invoke("FadeOutEffect", Time.deltaTime);
    }
}

/*
 * Replays the default animation from Start on, every delay seconds.
 */
using UnityEngine;

public class AutoPlayAnimation : MonoBehaviour
{
    public float delay = 4f;
    
    void Start()
    {
        InvokeRepeating("PlayAnimation", 0, delay);
    }

    void PlayAnimation()
    {
        animation.Play();
    }
}

using UnityEngine;

/// <summary>
/// Keeps the audio listener on its target (the main hero when none is set), so the fight is heard
/// from where the hero stands. While a screen covers the game the listener is moved up, away from the
/// fight, and the game sounds fade.
/// </summary>
public class AudioListenerFollowTarget : MonoBehaviour
{
    private static AudioListenerFollowTarget instance;

    public Transform target;
    public float upHeight = 20f;

    private bool movedUp;

    void Awake()
    {
        instance = this;
    }

    public static void MoveListnerUp(bool up)
    {
        if (instance != null)
        {
            instance.movedUp = up;
        }
    }

    void LateUpdate()
    {
        Transform followed = target != null ? target : (Hero.instance != null ? Hero.instance.transform : null);
        if (followed != null)
        {
            transform.position = followed.position + Vector3.up * (movedUp ? upHeight : 0f);
        }
    }
}

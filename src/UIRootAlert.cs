/// <summary>
/// Keeps one instance alive across scene loads, destroying any later copy in Awake, and runs
/// InputManager.ProcessInput every frame.
/// </summary>
public class UIRootAlert : UnityEngine.MonoBehaviour
{
    void OnApplicationPause(bool sleep)
    {
        if (!sleep)
        {
            RemoveBadge();
        }
    }
    void RemoveBadge()
    {
    }

    void Update()
    {
        InputManager.ProcessInput();
    }

    private static UIRootAlert instance = null;
    void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;

        DontDestroyOnLoad(gameObject);
        RemoveBadge();
    }
}

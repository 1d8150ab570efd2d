using UnityEngine;

/// <summary>
/// The room's chat panel; the escape key closes it first when it is open.
/// </summary>
public class ChatUI : MonoBehaviour
{
    public static ChatUI Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
    }

    private void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    /// <summary>
    /// Closes the chat; false when it was not open.
    /// </summary>
    public static bool CloseChat()
    {
        if (Instance == null || !Instance.gameObject.activeSelf)
        {
            return false;
        }
        Instance.gameObject.SetActive(false);
        return true;
    }
}

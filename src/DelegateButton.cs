using UnityEngine;

/// <summary>
/// A button that runs the action it is given; the alerts set one on each of their buttons.
/// </summary>
public class DelegateButton : MonoBehaviour
{
    public delegate void ButtonAction();

    public ButtonAction action;

    private bool clicking;

    public void OnClick()
    {
        // An action that hides its own alert clicks the button again (AlertManager.HideItemsAlert);
        // that inner click does nothing.
        if (action == null || clicking)
        {
            return;
        }

        clicking = true;
        action();
        clicking = false;
    }
}

/*
 * On Escape key release, handlers are tried in priority order, and the first that reports handling
 * stops the chain. An active popup consumes Escape even when PopupAllowEscape is false, in which
 * case it stays open. onEscapeButtonDelegate runs only as the last fallback.
 */
using UnityEngine;

public class InputManager
{
    public static OnEscapeButton onEscapeButtonDelegate;


    static InputManager()
    {
        PopupAllowEscape = true;
    }

    public static bool PopupAllowEscape
    {
        get;
        set;
    }

    public static void ProcessInput()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            EscapeActions();
        }
    }

    protected static void EscapeActions()
    {
        if (AlertManager.ProcessEscapeAction()) return;
        if (ChatUI.CloseChat()) return;
        if (PersonalMessagesUI.CloseSelf()) return;

        if (PopUpController.IsAnyPopupActive())
        {
            if (PopupAllowEscape)
            {
                PopUpController.ClosePopUp(false);
            }
            return;
        }

        if (UIManager.CloseTutorialScroll()) return;

        if (ScreenController.ProcessEscapeAction()) return;

        if (BaseGameManager.ProcessEscapeAction()) return;

        if (onEscapeButtonDelegate != null)
        {
            onEscapeButtonDelegate();
        }
    }
}

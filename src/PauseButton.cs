using UnityEngine;

/// <summary>
/// The HUD's pause button: it opens the pause menu (which pauses the game), or closes it.
/// </summary>
public class PauseButton : MonoBehaviour
{
    public void OnClick()
    {
        if (PopUpController.IsAnyPopupActive())
        {
            PopUpController.ClosePopUp();
        }
        else
        {
            PopUpController.OpenPopUp(Popups.PauseMenu, false);
        }
    }
}

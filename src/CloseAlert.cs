using UnityEngine;

/// <summary>
/// On each button of a text alert: a click closes the alert, after the button's own action has run
/// (the window goes at the end of the frame). AlertManager clicks it to close the alert.
/// </summary>
public class CloseAlert : MonoBehaviour
{
    public void OnClick()
    {
        AlertView view = NGUITools.FindInParents<AlertView>(gameObject);
        if (view != null)
        {
            Destroy(view.gameObject);
        }
    }
}

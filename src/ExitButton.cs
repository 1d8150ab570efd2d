/*
 * Closes the linked tutorial scroll when its click handler runs.
 */
using UnityEngine;

public class ExitButton : MonoBehaviour
{
    public TutorialScroll scroll;

    public void OnClick()
    {
        scroll.CloseScroll();
    }
}

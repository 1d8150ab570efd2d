using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The text alert's window: a header, a message and a row of buttons, one a caption, each running
/// its action when clicked and closing the alert (CloseAlert).
/// </summary>
public class AlertView : MonoBehaviour
{
    public UILabel header;
    public UILabel text;
    public UIGrid buttonsGrid;
    /// <summary>
    /// A button: a DelegateButton and a CloseAlert, with its caption in a child label.
    /// </summary>
    public GameObject buttonPrefab;

    private List<DelegateButton> buttons = new List<DelegateButton>();

    /// <summary>
    /// The i-th button gets the i-th caption and action; a button with no action only closes the
    /// alert.
    /// </summary>
    public void AddButtons(string[] captions, DelegateButton.ButtonAction[] actions, OnClickSound.SoundType soundType)
    {
        for (int i = 0; i < captions.Length; i++)
        {
            GameObject go = NGUITools.AddChild(buttonsGrid.gameObject, buttonPrefab);
            // Zero-padded names keep the grid's name sort in caption order.
            go.name = string.Format("{0:D3}", i);
            go.GetComponentInChildren<UILabel>().text = captions[i];

            DelegateButton button = go.GetComponent<DelegateButton>();
            button.action = actions != null && i < actions.Length ? actions[i] : null;
            buttons.Add(button);

            OnClickSound sound = go.GetComponent<OnClickSound>();
            if (sound != null)
            {
                sound.sound = soundType;
            }
        }
        buttonsGrid.Reposition();
    }

    /// <summary>
    /// No button runs its action any more; the alert is being closed.
    /// </summary>
    public void DropDelegates()
    {
        foreach (DelegateButton button in buttons)
        {
            button.action = null;
        }
    }
}

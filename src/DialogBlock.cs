/*
 * Gives a UI holder its own hidden DialogPanel under panelObject and lets callers show or hide one
 * message on it. Dialog2 and DialogLibrary use its dialogPanel as a talker.
 */
using UnityEngine;

public class DialogBlock : MonoBehaviour
{
    public GameObject panelObject;
    [HideInInspector]
    public DialogPanel dialogPanel;

    private void Awake()
    {
        // A panel assigned beforehand is kept; otherwise one is built at a fixed local offset with
        // zero rotation and left inactive until ShowPhrase activates it.
        if (dialogPanel == null)
        {
            dialogPanel = NGUITools.AddChild(panelObject, UIManager.Instance.DialogPanelPrefab).GetComponent<DialogPanel>();
            dialogPanel.transform.localPosition = new Vector3(20, 235, 0);
            dialogPanel.transform.localRotation = Quaternion.Euler(Vector3.zero);
            dialogPanel.gameObject.SetActive(false);
        }
    }

    public void ShowMessage(string message)
    {
        dialogPanel.ShowPhrase(message);
    }

    public void HideMessage()
    {
        dialogPanel.Hide();
    }
}

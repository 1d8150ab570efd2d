using UnityEngine;

/// <summary>
/// On a message NPC: talking to it shows its tip in the tutorial scroll.
/// </summary>
public class ShowTutorialMessage : MonoBehaviour
{
    public string title;
    public string text;
    public string imageName;

    public void Show()
    {
        UIManager.ShowTutorial(title, text, imageName);
    }
}

/*
 * Shows a speech bubble. ShowPhrase sets the label, sizes the background sprite to the text, plays
 * the intro tween when the panel becomes visible, and temporarily hides a linked NPC sign; Hide
 * restores the sign and deactivates the panel. A stored Dialog2 is told when the panel is
 * destroyed.
 */
using UnityEngine;

public class DialogPanel : MonoBehaviour
{
    public UILabel label;
    public UIAnchor lblAnchor;
    public UITweener tween;
    public UISprite panel;
    public NPCSignPanel signPanel;
    private Dialog2 currentDialog;

    public void ShowPhrase(string phrase)
    {
        Vector3 size = LabelSetTextAndGetSize(phrase);
        panel.transform.localScale = size;
        // Places the label relative to bubble height; a height of 400 gives 80 / 400 / 2 = 0.1.
        lblAnchor.relativeOffset.y = 80f / size.y / 2;

        // The tween restarts only when the panel was inactive, so consecutive phrases on a visible
        // bubble don't replay it.
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
            tween.Reset();
            tween.Play(true);
        }

        HideSignPanel(true);
    }

    public void Hide()
    {
        HideSignPanel(false);
        gameObject.SetActive(false);
    }

    public void StoreDialog(Dialog2 dialog)
    {
        currentDialog = dialog;
    }

    public void CleanUp()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// Also runs after CleanUp, which lets a stored dialog end when its talker disappears.
    /// </summary>
    private void OnDestroy()
    {
        if (currentDialog != null)
        {
            currentDialog.OnTalkerDestroy(this);
        }
    }

    private void HideSignPanel(bool hide)
    {
        if (signPanel != null)
        {
            if (hide)
            {
                signPanel.TempHide();
            }
            else
            {
                signPanel.DiscardTempHide();
            }
        }
    }

    /// <summary>
    /// Width is the printed text width times label scale plus 150, clamped to 650–850. Height is
    /// the label's scaled relative height plus 134. Example: printed width 300 at scale 1 gives
    /// 450, which is raised to 650.
    /// </summary>
    private Vector3 LabelSetTextAndGetSize(string text)
    {
        label.text = text;

        Vector3 scale = label.transform.localScale;
        Vector3 size = label.relativeSize;
        float width = label.font.CalculatePrintedSize(text, true, UIFont.SymbolStyle.Colored).x;
        size.x *= scale.x;
        size.y *= scale.y;

        size.x = Mathf.Min(Mathf.Max(width * scale.x + 150, 650), 850);
        size.y += 134;

        return size;
    }
}

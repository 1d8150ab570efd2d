/*
 * Shows one result entry, an image with an optional amount label and craft level, and fades the
 * image and amount together.
 */
using UnityEngine;

public class ResultItem : MonoBehaviour
{
    public UIDragPanelContents pContents;
    public UISprite image;
    public GameObject labelBlock;
    public UILabel amount;
    public GameObject craftBlock;
    public UILabel craftLabel;

	public void SetCraftLevels(int level)
	{
		craftBlock.SetActive(true);
		craftLabel.text = level.ToString();
	}

    public void TweenA(float _from, float to, float time)
    {
        // Both tweens share the same from, to and time so they stay in step; an unassigned amount
        // is skipped.
        TweenAlpha ta = UITweener.Begin<TweenAlpha>(image.gameObject, time);
        ta.from = _from;
        ta.to = to;

        if (amount != null)
        {
            TweenAlpha tb = UITweener.Begin<TweenAlpha>(amount.gameObject, time);
            tb.from = _from;
            tb.to = to;
        }
    }

    public void ToggleTween()
    {
        // Reverses tweens already on the objects, so the image, and the amount if present, need a
        // TweenAlpha.
        TweenAlpha t = image.GetComponent<TweenAlpha>();
        t.Toggle();

        if (amount != null)
        {
            TweenAlpha n = amount.GetComponent<TweenAlpha>();
            n.Toggle();
        }
    }
}

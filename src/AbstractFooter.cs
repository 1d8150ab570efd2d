using UnityEngine;

/// <summary>
/// A bar under a shop screen (ScreenController shows it): a count kept up to date and a buy button.
/// </summary>
public abstract class AbstractFooter : MonoBehaviour
{
    public GameObject buyButton;
    public GameObject buyButtonDisabled;
    public UILabel counterLevel;

    public abstract void OnScreenAppear(NPC.ScreenNames screen);

    protected abstract void UpdateFooterStats();

    protected abstract void OnClickBuy();

    void Update()
    {
        UpdateFooterStats();
    }
}

using UnityEngine;
using Epic.DataCommon.Types;

/// <summary>
/// The resource bar (ResourcesBlock): the player's gold, crystals and teeth, kept up to date, and the
/// button that opens the resource shop.
/// </summary>
public class ResourceSync : MonoBehaviour
{
    public UILabel goldLabel;
    public UILabel crystalsLabel;
    public UILabel teethLabel;
    public UIImageButton addResourcesButton;

    void Update()
    {
        Funds funds = AccountState.Funds;
        goldLabel.text = funds.Gold.ToString();
        crystalsLabel.text = funds.Crystal.ToString();
        teethLabel.text = funds.Teeth.ToString();
    }
}

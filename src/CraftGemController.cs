/*
 * Shows the gem slot of the crafting screen. Assigning GemItem stores the chosen gem and refreshes
 * the labels and icon straight away. The button either opens the gem list screen or shows an alert
 * that no gem fits. Both the button handler and the empty-slot text read
 * CraftController.selectedItem, so an item must be selected before UpdateData runs with a null gem
 * or before the button is pressed. Compatible gems are counted again from the current hero's
 * inventory on every press.
 */
using UnityEngine;

public class CraftGemController : MonoBehaviour
{
    public UILabel nameLabel;
    public UILabel descriptionLabel;
    public UISprite icon;
    public GameObject gemEmptySlot;
    public UILabel buttonLabel;
    public UILabel upgradeDescriptionLabel;

    private InvGameItem gemItem;

    /// <summary>
    /// The setter calls UpdateData on every assignment, even when the same gem is assigned again,
    /// and assigning null switches the slot to its empty texts.
    /// </summary>
    public InvGameItem GemItem
    {
        get { return gemItem; }
        set
        {
            gemItem = value;
            UpdateData();
        }
    }

    public void UpdateData()
    {
        if (gemItem != null)
        {
            InvBaseItem baseItem = gemItem.baseItem;

            nameLabel.text = gemItem.name;
            gemItem.SetItemLabelColorByQualityType(nameLabel);

            descriptionLabel.text = GemListItem.Description(baseItem);

            buttonLabel.text = Language.Get("Screens:Craft.Gem.Button.GemPicked");

            // A success rate below 100 selects the GemPicked text and 100 or more selects
            // GemSuccess100. For example, a rate of 75 gives the key
            // "Screens:Craft.Gem.UpgradeDescription.GemPicked".
            Epic.DataCommon.Helpers.CraftHelper.GemParams gemParams = Epic.DataCommon.Helpers.CraftHelper.GetGemParams((Epic.DataCommon.Types.BaseItemType)baseItem.id16);
            string key = gemParams.SuccessRate < 100 ? "GemPicked" : "GemSuccess100";
            upgradeDescriptionLabel.text = Language.Get("Screens:Craft.Gem.UpgradeDescription." + key);

            icon.atlas = baseItem.iconAtlas;
            icon.spriteName = baseItem.iconName;
            icon.MakePixelPerfect();
        }
        else
        {
            nameLabel.text = Language.Get("Screens:Craft.Gem.NoGemTitle");
            descriptionLabel.text = Language.Get("Screens:Craft.Gem.NoGemDescription");
            buttonLabel.text = Language.Get("Screens:Craft.Gem.Button.NoGem");

            // The empty-slot text is formatted with the selected item's CraftMaxLevel, so this
            // branch needs CraftController.selectedItem to be set.
            upgradeDescriptionLabel.text = Language.GetFormatted("Screens:Craft.Gem.UpgradeDescription.NoGem", CraftController.selectedItem.CraftMaxLevel);
        }

        // The icon and the empty-slot placeholder are toggled opposite to each other, so exactly
        // one of them is visible.
        icon.gameObject.SetActive(gemItem != null);
        gemEmptySlot.SetActive(gemItem == null);
    }

    private void OnButtonClick()
    {
        // With no compatible gem the list screen is not opened; the alert names the element of the
        // selected item's type instead.
        if (NumberOfCompatibleGems() == 0)
        {
            string baseKey = "Screens:Craft.Gem.NoAvailableGems";
            AlertManager.ShowAlert(Language.Get(baseKey + ".Title"), Language.GetFormatted(baseKey + ".Message", CraftController.selectedItem.baseItem.type.GetElement().NameColored()));
        }
        else
        {
            ScreenController.LoadScreen(NPC.ScreenNames.CraftGemList, CraftController.selectedItem.baseItem.type, false);
        }
    }

    /// <summary>
    /// Counts gem-slot items whose type is either Any or the selected item's type. For example, one
    /// Any gem, one matching gem and one gem of another type give 2.
    /// </summary>
    private int NumberOfCompatibleGems()
    {
        var type = CraftController.selectedItem.baseItem.type;
        var count = 0;

        foreach (InvGameItem item in AccountState.CurrentHero.HeroInventory.Items)
        {
            if (item.baseItem.slot == Epic.DataCommon.Types.SlotType.Gem)
            {
                if (item.baseItem.type == Epic.DataCommon.Types.HeroType.Any ||
                    item.baseItem.type == type)
                {
                    count++;
                }
            }
        }

        return count;
    }
}

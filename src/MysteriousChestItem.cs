/*
 * Fills one chest-contents row with an item's name, quality colour, description, icon and level
 * range label.
 */
using UnityEngine;

public class MysteriousChestItem : MonoBehaviour
{
    public UILabel nameLabel;
    public UILabel descriptionLabel;
    public UILabel craftLabel;
    public UISprite craftBg;
    public UISprite iconSprite;

    public void Set(InvGameItem item, int minLevel, int maxLevel)
    {
        nameLabel.text = item.name;
        item.SetItemLabelColorByQualityType(nameLabel);
        descriptionLabel.text = item.description;
        iconSprite.atlas = item.baseItem.iconAtlas;
        iconSprite.spriteName = item.baseItem.iconName;
        // A range shows only when max exceeds min: 5 and 10 give "5-10", while 5 and 5 give "5".
        craftLabel.text = minLevel.ToString() + (maxLevel > minLevel ? "-" + maxLevel.ToString() : string.Empty);
        // The background width is relativeSize.x times the font size plus 27, at a fixed height of
        // 20.
        craftBg.transform.localScale = new Vector3(craftLabel.relativeSize.x * craftLabel.font.size + 27, 20, 1);
    }
}

/*
 * Shows one item of a promotion pack in the detail window. SetItem first tries ItemUISetter's
 * sprite and names the item through localized promotion keys. When that fails, it falls back to
 * the item database icon, the item's own name and description, and a craft level label for
 * craftable items. If the sprite name ends up empty, the icon is scaled to zero so nothing is
 * drawn.
 */
using UnityEngine;
using Epic.DataCommon.Types;

/// <summary>
/// Элемент пака, отображаемый в детальном окне акции
/// </summary>
public class PackageItem : MonoBehaviour
{
	public UISprite icon;
	public UILabel nameLbl;
  public EmoticonsLabel description;
	public GameObject countBlock;
	public UILabel countLabel;
	public GameObject maxCraftHolder;
	public UILabel maxCraftLabel;
	public UISprite craftBg;

	public void SetItem(InvGameItem item, int minLevel = -1, int maxLevel = -1)
	{
		// The count starts hidden, and the craft holder shows only for craftable items; each
		// branch below turns on only what applies.
		countBlock.gameObject.SetActive(false);
		maxCraftHolder.SetActive(item.Craftable);

		if (ItemUISetter.SetSpriteImage(item, icon))
		{
			var langKey = ItemUISetter.GetLangKey((BaseItemType)item.baseItemID);
			nameLbl.text = Language.Get("Screens:Promotions.Details." + langKey);
			description.text = Language.Get("Screens:Promotions.Details." + langKey + "Pack");

			if (item.Count > 0)
			{
				countBlock.SetActive(true);
				countLabel.text = item.Count.ToString();
			}
			else
			{
				countBlock.SetActive(false);
			}
		}
		else
		{

			var baseItem = InvDatabase.Instance.GetItem(item.baseItemID);
			icon.atlas = baseItem.iconAtlas;
			icon.spriteName = baseItem.iconName;
			nameLbl.text = item.baseItem.Name;
      item.SetItemLabelColorByQualityType(nameLbl);
      description.text = item.description;

			// In this fallback path a single item shows no count, while the sprite path above
			// shows any count above zero.
			if (item.Count > 1)
			{
				countBlock.SetActive(true);
				countLabel.text = item.Count.ToString();
			}

			if (item.Craftable)
			{
				if (minLevel != -1)
				{
					// For example, minLevel 5 and maxLevel 10 give "5-10". A maxLevel equal to or
					// below minLevel gives just "5".
					maxCraftLabel.text = minLevel.ToString() + (maxLevel > minLevel ? "-" + maxLevel.ToString() : string.Empty);
				}
				else
				{
					maxCraftLabel.text = item.CraftMaxLevel.ToString();
				}

				// The background width is the label's relative width times the font size plus a
				// fixed margin, so a longer range gets a wider backing.
				craftBg.transform.localScale = new Vector3(maxCraftLabel.relativeSize.x * maxCraftLabel.font.size + 27, 20, 1);
			}

		}

		if (icon.spriteName == null || icon.spriteName.Length < 1)
		{
			icon.transform.localScale = Vector3.zero;
		}
	}

	/// <summary>
	/// Applies a given sprite name using the same localized name, description and count rules as
	/// the sprite branch of SetItem.
	/// </summary>
	private void SetIcon(string spriteName, string langaugeKey, InvGameItem item)
	{
		icon.spriteName = spriteName;
		nameLbl.text = Language.Get("Screens:Promotions.Details." + langaugeKey);
		description.text = Language.Get("Screens:Promotions.Details." + langaugeKey + "Pack");

    if (item.Count > 0)
    {
        countBlock.SetActive(true);
        countLabel.text = item.Count.ToString();
    }
    else
    {
        countBlock.SetActive(false);
    }
	}
}

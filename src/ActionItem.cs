/*
 * Fills one row of the active-promotions list from a UIPack and sends its detail button to the
 * owning UIActivePromotions. Gifts get a gift badge with no timer and no recommended icon. Other
 * packs get a time-left label, a new badge when flagged, and the recommended icon for one-time
 * promotions.
 */
using UnityEngine;
using Epic.DataCommon.Helpers;

public class ActionItem : MonoBehaviour
{
	public UILabel titleLabel;
	public UILabel timeLabel;
	public UILabel newLabel;
	public GameObject recomIcon;
	[HideInInspector]
	public UIActivePromotions uiActivePromotions;
	private UIPack currentPack;

	public void SetItem(UIPack pack)
	{
		currentPack = pack;
		titleLabel.text = pack.Title;
		if (pack.isGift)
		{
			newLabel.gameObject.SetActive(true);
			newLabel.text = Language.Get("Screens:Gift.Gift");
			timeLabel.gameObject.SetActive(false);
			recomIcon.SetActive(false);
		}
		else
		{
			// Util.Now counts seconds, so this is the time left in whole minutes. For example,
			// 7200 seconds gives 120 minutes, which is shown below as 2 hours.
			var timeLeftMinutes = (pack.endTime - Epic.DataCommon.Helpers.Util.Now) / 60;
			var letter = Language.Get("Screens:Promotions.Actions.Minute");
			// The pack id is narrowed to a byte and read as a shop item type to look up its
			// promotion.
			var isRecomended = ResourcesHelper.GetPromotion((Epic.DataCommon.Types.ResourcesShopItemType)(byte)pack.id).PromotionType == Epic.DataCommon.Types.PromotionType.OneTime;
			recomIcon.SetActive(isRecomended);
			if (pack.isNew)
			{
				newLabel.gameObject.SetActive(true);
				newLabel.text = Language.Get("Screens:InfinityTower.Button.New");
			}
			else
			{
				newLabel.gameObject.SetActive(false);
			}
			// Exactly 60 minutes stays in minutes; the value switches to hours only above that.
			if (timeLeftMinutes > 60)
			{
				timeLeftMinutes /= 60;
				letter = Language.Get("Screens:Promotions.Actions.Hour");
			}
			timeLabel.gameObject.SetActive(true);
			timeLabel.text = Language.GetFormatted("Screens:Promotions.Actions.TimeLeft", timeLeftMinutes.ToString() + " " + letter);
		}
	}

	public void OnDetailButtonClick()
	{
		uiActivePromotions.ShowDetailScreen(currentPack);
	}
}

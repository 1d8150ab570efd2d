/*
 * Footer for the gem screens. It toggles the buy and view buttons by feature permission and the
 * current screen, shows the gem count, and switches between the gem shop and the gem list.
 */
using UnityEngine;

public class GemFooter : AbstractFooter
{
	public GameObject viewButton;
	public GameObject viewButtonDisabled;
	
	public override void OnScreenAppear(NPC.ScreenNames screen)
	{
		var featureAllow = FeaturesPermission.Allow(Epic.DataCommon.Types.NpcType.WeaponUpgrade);
		// Each button is disabled on the screen it would open, and both are disabled when the
		// weapon upgrade feature is not allowed.
		var allowBuy = featureAllow && screen != NPC.ScreenNames.GemShop;
		var allowView = featureAllow && screen != NPC.ScreenNames.GemList;
		
		buyButton.SetActive(allowBuy);
		buyButtonDisabled.SetActive(!allowBuy);
		viewButton.SetActive(allowView);
		viewButtonDisabled.SetActive(!allowView);
	}
	
	protected override void UpdateFooterStats()
	{
		counterLevel.text = AccountState.GemsAmount.ToString();
	}
	
	private void OnClickView()
	{
		if (ScreenController.CurrentScreen == NPC.ScreenNames.GemShop)
		{
			// Going from the shop to the list replaces the top screen instead of stacking it, so
			// the two never pile up.
			ScreenController.LoadOrReplaceScreen(NPC.ScreenNames.GemList);
		}
		else
		{
			ScreenController.LoadScreen(NPC.ScreenNames.GemList);
		}
	}
	
	protected override void OnClickBuy()
	{
		if (ScreenController.CurrentScreen == NPC.ScreenNames.GemList)
		{
			ScreenController.LoadOrReplaceScreen(NPC.ScreenNames.GemShop);
		}
		else
		{
			ScreenController.LoadScreen(NPC.ScreenNames.GemShop);
		}
	}
}

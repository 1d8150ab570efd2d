/*
 * Footer for the legendary chest shop that shows the player's teeth count.
 */
using UnityEngine;

public class LegendaryFooter : AbstractFooter
{
	public EmoticonsLabel teethCountLabel;
	
	public override void OnScreenAppear(NPC.ScreenNames screen)
	{
		buyButton.SetActive(true);
	}
	
	protected override void UpdateFooterStats()
	{
		teethCountLabel.text = Language.GetFormatted("Screens:LegendaryFooter.Title", new object[]{"±" + AccountState.Funds.Teeth.ToString()});
	}
	
	protected override void OnClickBuy()
	{
		// The buy button opens a tutorial pop-up instead of a shop.
		UIManager.ShowTutorial("Tutorial:DragonsTeeth.Title", "Tutorial:DragonsTeeth.Description", "tutorial_dragon_teeth", null);
	}
}

/*
 * For a locked hero, shows either a free-unlock message with the hero's game type or the unlock
 * price. HeroHelper decides which, from the lowest default-hero level. For an unlocked hero
 * nothing is changed.
 */
using Epic.DataCommon.Types;
using Epic.DataCommon.Helpers;

using UnityEngine;

public class UIHeroUnlockDetails : MonoBehaviour 
{
	public EmoticonsLabel labelCostUnlock;
	public UILabel labelFreeUnlock;
	public GameObject blockFree;
	public GameObject blockBuy;
	
	public void UpdateValues(HeroType heroType)
	{
		if (!AccountState.HeroIsLocked(heroType)) return;
		
		var canBeUnlockedForFree = HeroHelper.CanBeUnlockedForFree(heroType, AccountState.MinDefaultHeroesLevel);
		blockFree.SetActive(canBeUnlockedForFree);
		blockBuy.SetActive(!canBeUnlockedForFree);
		if (canBeUnlockedForFree)
			labelFreeUnlock.text = Language.GetFormatted("Screens:Hero.Unlock.Free", heroType.GameType()); 
		else
			labelCostUnlock.text = Language.GetFormatted("Screens:Hero.Price.Unlock", HeroHelper.GetHeroPriceUnlock(heroType).ToPriceStr());
	}
}

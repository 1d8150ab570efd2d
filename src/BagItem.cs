/*
 * Shows one bag slot holding a scroll item. It decides at start whether the dark overlay is
 * visible, based on the scroll kind and whether the player is at home or in the castle. On click
 * it uses the item and plays a brief effect.
 */
using UnityEngine;
using Epic.DataCommon.Types;

public class BagItem : MonoBehaviour {
	public ParticleSystem effect;
	public BagButton bagButton;
	public UISprite image;
	public UISprite darkSprite;
	public InvGameItem scroll;
	
	void Start() {
		if(scroll == null) {
			darkSprite.gameObject.SetActive(false);
			return;
		}
		BaseItemType baseItemType = (BaseItemType)scroll.baseItemID;
		// Fun scrolls get the dark overlay everywhere except the castle. Other scrolls get it at
		// home or in the castle, and elsewhere keep the overlay's existing state.
		if(baseItemType.IsFunScroll()) {
			if(AccountState.isCastle) {
				darkSprite.gameObject.SetActive(false);
			}
			else {
				darkSprite.gameObject.SetActive(true);
			}
		}
		else {
			if(AccountState.isHomeOrCastle) {
				darkSprite.gameObject.SetActive(true);	
			}
		}
	}
	
	void OnClick() {
		if(scroll == null)
			return;
		if(AccountState.CurrentHero.HeroInventory.UseItem(scroll)) {
			effect.Play();
			GetComponent<TweenAlpha>().enabled = true;
			// Cancelling first leaves a single pending refresh, so quick repeated uses delay the
			// button update to 0.8 s after the last one.
			bagButton.CancelInvoke("UpdateButton");
			bagButton.Invoke("UpdateButton", 0.8f);
		}
	}
}

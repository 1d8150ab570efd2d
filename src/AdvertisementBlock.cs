/*
 * Shows an advertisement panel with localized text, an optional armor background and a sale badge,
 * and opens the weapon shop when viewed.
 */
using UnityEngine;

public class AdvertisementBlock : MonoBehaviour
{
	private void Start()
	{
		// Non-armor ads leave the background texture as it already is.
		if (this.isArmorAdv)
		{
			this.background.mainTexture = this.armorBackground;
			this.descriptionLabel.text = Language.Get("Screens:ArmorAdv.Description");
		}
		else
		{
			this.descriptionLabel.text = Language.Get("Screens:WeaponAdv.Description");
		}
	}

	public void ShowSale(bool enable)
	{
		this.saleSprite.gameObject.SetActive(enable);
	}

	private void OnViewClick()
	{
		// The first argument is always 0; the second is 1 for armor ads and 0 otherwise.
		ScreenController.LoadScreen(NPC.ScreenNames.WeaponShop, new object[]
		{
			0,
			(!this.isArmorAdv) ? 0 : 1
		});
	}

	public UITexture background;

	public UILabel descriptionLabel;

	public UISprite saleSprite;

	public Texture weaponBackground;

	public Texture armorBackground;

	public bool isArmorAdv;
}

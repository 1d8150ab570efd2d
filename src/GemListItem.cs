/*
 * One row of the gem list. SetData shows the gem's name, quality color, description, icon and
 * owned count. It also picks the visible buttons by mode and by whether any copies are owned. Only
 * the base id is kept, so GameItem looks up a copy in the current hero's inventory on every read.
 */
using Epic.DataCommon.Helpers;
using Epic.DataCommon.Types;
using UnityEngine;

public class GemListItem : MonoBehaviour 
{
    private const float ELEMENT_X_GAP = 8.0f;
    
    public UILabel nameLabel;
    public UILabel elementLabel;
    public UILabel descriptionLabel;
    public UISprite icon;
    public GameObject iconCover;
    public UILabel quantityLabel;
    public GameObject selectButton;
	public GameObject sellButton;
    public GameObject selectButtonDisabled;
	public GameObject sellButtonDisabled;
    
    private int gemId16;
    
    public InvGameItem GameItem
    {
        get { return AccountState.CurrentHero.HeroInventory.GetAnyItemByBaseId(gemId16); }
    }
    
    public void SetData(InvBaseItem baseItem, bool isViewMode)
    {
        gemId16 = baseItem.id16;
        
        // Counted once here; later sales do not change the row until SetData runs again.
        int numberOfGemsPlayerHas = AccountState.CurrentHero.HeroInventory.GetNumberOfItemsByBaseId(gemId16);
        
        nameLabel.text = baseItem.Name;
		InvGameItem.SetItemLabelColorByQualityType (baseItem, nameLabel);
        elementLabel.gameObject.SetActive(false);
        descriptionLabel.text = Description(baseItem);
        icon.atlas = baseItem.iconAtlas;
        icon.spriteName = baseItem.iconName;
        icon.MakePixelPerfect();
        // A cover dims the icon when none are owned.
        iconCover.SetActive(numberOfGemsPlayerHas == 0);
        quantityLabel.text = numberOfGemsPlayerHas.ToString();
        
        // View mode shows sell buttons and select mode shows select buttons. A disabled twin
        // replaces the active one at zero count, and the other mode's pair is hidden.
        if (isViewMode)
        {
            selectButton.SetActive(false);
            selectButtonDisabled.SetActive(false);
			sellButton.SetActive(numberOfGemsPlayerHas > 0);
			sellButtonDisabled.SetActive(numberOfGemsPlayerHas == 0);
        }
        else
        {
            selectButton.SetActive(numberOfGemsPlayerHas > 0);
            selectButtonDisabled.SetActive(numberOfGemsPlayerHas == 0);
			sellButton.SetActive(false);
			sellButtonDisabled.SetActive(false);			
        }
    }
    
    private void OnClickSelect()
    {
        // Hands the chosen gem to crafting and goes back to the previous screen.
        CraftController.selectedGemItem = GameItem;
        ScreenController.Back();
    }
    
    public static string Description(InvBaseItem baseItem)
    {
        // Fills the text with the crafting success rate and stat bonus for this gem type.
        CraftHelper.GemParams gemParams = CraftHelper.GetGemParams((BaseItemType)baseItem.id16);
        return Language.GetFormatted("Screens:GemList.Description", gemParams.SuccessRate, gemParams.StatBonus);
    }
}

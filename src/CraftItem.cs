/*
 * Fills a UI entry from an inventory item. SetItem stores the item and sets the icon, title, level
 * badge, max crafts and description; later calls reuse that stored item.
 */
using UnityEngine;


public class CraftItem : MonoBehaviour
{
   public UILabel title ;
   public UILabel level ;
   public UISprite circle ;
   public UISprite icon ;
   public UILabel description ;
   public UISprite equipedSprite ;
   public UILabel maxCrafts ;
   [HideInInspector]
   public InvGameItem item;
 
  
   /// <summary>
   /// The level label and circle show only when CraftLevel is above zero. The equipped marker is
   /// changed only in list mode and when assigned.
   /// </summary>
   public void SetItem(InvGameItem item , bool isList = false){
       CommonSetItem(item);
       level.text = item.CraftLevel.ToString();
       level.gameObject.SetActive( item.CraftLevel > 0);
       circle.gameObject.SetActive(item.CraftLevel > 0);
       if (isList && equipedSprite != null)
       {
           equipedSprite.gameObject.SetActive(item.Equiped);
       }
       maxCrafts.text = item.CraftMaxLevel.ToString();
       description.text = item.description;
   }
 
   /// <summary>
   /// Relies on a prior SetItem call, which assigns item.
   /// </summary>
   public void UpdateDescriptionWithGem(InvGameItem gemItem)
   {
       description.text = item.GenerateDescription(gemItem);
   }
  
   protected void CommonSetItem(InvGameItem item){
       this.item = item;
       icon.atlas = item.baseItem.iconAtlas;
       icon.spriteName = item.baseItem.iconName;
       title.text = item.name;
       item.SetItemLabelColorByQualityType(title);
   }
   /// <summary>
   /// Opens the craft screen with the stored item.
   /// </summary>
   public void OnItemClick(){
       ScreenController.LoadScreen(NPC.ScreenNames.Craft,item);
   }
}

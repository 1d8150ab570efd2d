/*
 * Popup selling the mage package promotion. OnBuy checks funds, marks the promotion bought, starts
 * the store purchase and registers for the hero unlock reply; OnSuccessBuyResources handles the
 * purchase reply and OnUnlockHeroHandler the unlock reply.
 */
using ExitGames.Client.Photon;
using UnityEngine;
using Epic.DataCommon.Types;

public class StarterPackPopup : MonoBehaviour
{
    /// <summary>
    /// The promotion type this popup sells; both BuyPromotion and the store call use it.
    /// </summary>
    private readonly ResourcesShopItemType id = ResourcesShopItemType.MagePackage;
    [SerializeField]
    private HeroType unlockType;
    [SerializeField]
    public GameObject ButtonBack;

    public void OnClose()
    {
        PopUpController.ClosePopUp(false);
    }

    private void ResourceShopClosed()
    {
    }

    public void OnBuy()
    {
        // Continues only when CheckPrice returns true for the given funds; the local promotion is
        // marked bought before the store replies.
        if(AlertManager.CheckPrice(AccountState.Funds, new Funds(0, 50, 0), ResourceShopClosed))
        {
            PromotionManager.BuyPromotion(id);
            PurchasesTool.BuyProduct(id, string.Empty, 1f, OnSuccessBuyResources, true);    
            // Always unlocks Mage; OnUnlock overwrites the serialized unlockType with it.
            OnUnlock(HeroType.Mage);        
        }
    }

    private static void OnSuccessBuyResources(OperationResponse response)
    {
        EffectsManager.instance.PlaySFX("CoinsSFX");
        var itemList = new System.Collections.Generic.List<InvGameItem>();

        // Items are read from the response parameter with this key only when it is present and not
        // null.
        if (response.Parameters.ContainsKey((byte)195))
        {
            var items = (System.Collections.ArrayList)response.Parameters[(byte)195];
            if (items != null)
            {
                foreach (System.Collections.Generic.Dictionary<byte, object> item in items)
                {
                    itemList.Add(new InvGameItem(ItemResponseData.Deserialize(item)));
                }

                InvGameItem firstItem = null;
                foreach (InvGameItem item in itemList)
                {
                    // Picks the first item whose base id is none of the listed ones and that is
                    // shown in the inventory.
                    if (item.baseItemID != -3000 
                        && item.baseItemID != -4000
                        && item.baseItemID != -6000
                        && item.baseItemID != -2000
                        && item.baseItemID != -5000
                        && Inventory.IsItemShownInInventory(item))
                    {
                        firstItem = item;
                        break;
                    }
                }

                PopUpController.ClosePopUp(true);
                Logger.WriteInfo(LevelType.MONEY, LogOperation.RESPONSE, "Buy package {0}.", ResourcesShopItemType.MagePackage);
            }
        }
    }

    public void OnBack()
    {
        PopUpController.OpenPopUp(Popups.ActivePromotions, true);
    }

    public void OnUnlock(HeroType heroType)
    {
        // Does nothing when the hero is already unlocked, so no handler is registered.
        if (!AccountState.HeroIsLocked(heroType))
            return;
        Log.i("Hero {0} be unlocked for free ", heroType.ToString());

        this.unlockType = heroType;

        // The handler is added per call and removes itself when it runs, so each registration
        // handles one response.
        CustomNetwork.onBuyResourcesHandler += OnUnlockHeroHandler;
    }

    private void OnUnlockHeroHandler(OperationResponse response)
    {
        CustomNetwork.onBuyResourcesHandler -= OnUnlockHeroHandler;
        PopUpController.ClosePopUp(true);

        // A non-zero return code means failure: it is logged, the loading screen is hidden, and
        // heroes are not updated.
        if (response.ReturnCode != 0)
        {
            Logger.WriteInfo(LevelType.ACTION, LogOperation.RESPONSE, "Unlock hero {0} failed with code {1}.", this.unlockType, response.ReturnCode);
            SceneLoader.HideIfLoadingComplete();
            return;
        }

        AccountState.UpdateReceivedHeroes(response); 
        AlertManager.ShowAlert(Language.Get("Screens:CompleteUnlockedMage.Confirm.Title"),
                                       Language.Get("Screens:CompleteUnlockedMage.Confirm.Message"),
                                       new[]{new DelegateButton.ButtonAction(AlertManager.HideAlert)},
                                       new[] { Language.Get("General.OK") },
                                       OnClickSound.SoundType.Click);
        Logger.WriteInfo(LevelType.ACTION, LogOperation.RESPONSE, "Unlock hero {0}.", this.unlockType);
    }
}

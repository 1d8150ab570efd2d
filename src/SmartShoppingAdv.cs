/*
 * Pop-up whose shop button asks for the active promotions screen only if an active offer or free
 * gift exists, then closes; destroying it calls the optional close callback.
 */
using UnityEngine;

public delegate void CloseSmartShoppingDelegate();

public class SmartShoppingAdv : MonoBehaviour
{
    public CloseSmartShoppingDelegate closeDelegate;

    private void ShopButonClick()
    {
        AccountState.NeedShowActivePromotions = PromotionManager.IsPromotionAvailable() || PromotionManager.IsFreeGiftAvailable();
        PopUpController.ClosePopUp();
    }

    private void OnDestroy()
    {
        if(this.closeDelegate != null)
        {
            this.closeDelegate.Invoke();
        }
    }
}

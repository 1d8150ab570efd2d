/*
 * Toggles the check mark on the banner popup, storing Util.Now in AccountState.DontShowToday while
 * checked and 0 while unchecked; LoadingBannerScreen.NeedShowBanners compares against that stored
 * value.
 */
using UnityEngine;
using Epic.DataCommon.Helpers;

public class BannerPopups : MonoBehaviour
{
    public UITexture bannerImage;
    public UISprite checkedSprite;

    public void  SwitchSprite()
    {
        checkedSprite.gameObject.SetActive(!checkedSprite.gameObject.activeSelf);
        if (checkedSprite.gameObject.activeSelf)
        {
            AccountState.DontShowToday = Util.Now;
        }
        else
        {
            AccountState.DontShowToday = 0;
        }
    }
}

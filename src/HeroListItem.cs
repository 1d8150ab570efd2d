/*
 * Fills one hero entry in the party list and reports clicks to the owning PartyScreen. SetHero
 * shows a level computed from experience and a class icon. A friend's entry shows their Facebook
 * picture and name with a small class icon; any other entry shows the large icon and the account
 * name.
 */
using UnityEngine;
using Epic.DataCommon.Helpers;
using Epic.DataCommon.Types;

public class HeroListItem : MonoBehaviour
{
    public UILabel heroName;

    public UILabel damageLbl;

    public UISprite heroIcon;

    public WebTexture facebookProfileIcon;

    public UISprite heroIconSmall;

    public UISprite backgroundSprite;

    public PartyScreen partScreen;

    public HeroData hero;
    
    public UISprite fbSmallIcon;

    public void SetHero(HeroData hero, Mercenaries mercType)
    {
        this.hero = hero;
        ExpRange na = ExpHelper.Calc(hero.Exp);

        damageLbl.text = Language.Get("General:General.Level") + " " + na.level;
        string item = "char";
        // Sprite names run from char1 to char4 for AxeMan, SwordsMan, Archer and Mage; any other
        // type keeps the bare "char".
        switch (hero.Type)
        {
            case HeroType.AxeMan:
                item += 1;
                break;
            case HeroType.SwordsMan:
                item += 2;
                break;
            case HeroType.Archer:
                item += 3;
                break;
            case HeroType.Mage:
                item += 4;
                break;
        }
        string n = hero.AccountName;

        // Names longer than 10 characters are cut to 8 characters plus "..", so a 12-character
        // name shows as 10 characters; a name of exactly 10 characters stays whole.
        if (n.Length > 10)
        {
            n = n.Substring(0, 8) + "..";
        }

        heroName.text = n;

        bool isFriend = mercType == Mercenaries.Friends;

        if (isFriend)
        {
            fbSmallIcon.gameObject.SetActive(true);
            heroIcon.gameObject.SetActive(false);
            facebookProfileIcon.gameObject.SetActive(true);
            heroIconSmall.gameObject.SetActive(true);
            heroIconSmall.spriteName = item;
            MakeFacebookMagic(hero);
        }
        else
        {
            fbSmallIcon.gameObject.SetActive(false);
            heroIcon.gameObject.SetActive(true);
            facebookProfileIcon.gameObject.SetActive(false);
            heroIconSmall.gameObject.SetActive(false);
            heroIcon.spriteName = item;
            heroIcon.MakePixelPerfect();
        }
    }

    /// <summary>
    /// Looks up the friend by the Facebook id tied to the account. On a match, the label becomes
    /// the first name plus the last initial and a period, and the picture is loaded. Otherwise the
    /// account name set earlier stays and an error is logged.
    /// </summary>
    private void MakeFacebookMagic(HeroData hero)
    {
        var facebookID = FriendsManager.Instance.GetFacebookId(hero.AccountId);
        var friends = FacebookSNS.Instance().QueryFriends(string.Format("id = '{0}'", facebookID));

        if (friends.Count > 0)
        {
            var friend = friends[0];
            heroName.text = string.Format("{0} {1}.", friend.firstName, friend.lastName.Substring(0, 1));
            facebookProfileIcon.UpdateSprite(friend.profilePicture);
        }
        else
        {
            Logger.WriteInfo(
                LevelType.ERROR, 
                LogOperation.NONE, 
                "FBFriend with id {0} not found.", facebookID);
        }
    }

    /// <summary>
    /// Highlights this entry and hands its hero to the party screen; Deselect restores the grey
    /// background.
    /// </summary>
    public void OnClick()
    {
        backgroundSprite.spriteName = "act_item_sprite";
        partScreen.SelectHero(hero, this);
    }

    public void Deselect()
    {
        backgroundSprite.spriteName = "items_grey_bg";
    }
}

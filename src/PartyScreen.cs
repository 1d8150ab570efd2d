/*
 * Runs the tavern party screen, where the player picks a hero to fill one of two party slots.
 * SetHeroes turns server hero lists and the account's own heroes into three sorted lists and picks
 * a tab. Checking a tab leads to Filter, which rebuilds the grid and can auto-select the first
 * entry. SelectHero shows a doll and a price through TavernHeroAttributes. Hire asks for
 * confirmation, OnBuyConfirm sends the purchase and OnHeroBought swaps the party member in place.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Epic.DataCommon;
using Epic.DataCommon.Types;
using Epic.DataCommon.Helpers;

public class PartyScreen : UIScreen
{
    /// <summary>
    /// Candidate lists per tab, rebuilt on each SetHeroes call, with the hero now in this slot
    /// moved to the front.
    /// </summary>
    private List<HeroData> friends, topPlayers, myHeroes;

    private List<HeroListItem> slots;

    public GameObject heroItemPrefab;
    public UIDraggablePanel dPanel;
    public UIGrid grid;

    /// <summary>
    /// Doll of the selected hero; Hire and ShowProfileClicked treat null as no selection.
    /// </summary>
    private BaseUnit currUnit;

    public Transform root3d;
    public Camera camera3d;

    public TavernHeroAttributes attr;

    public UICheckbox friendsCheckbox;
    public UICheckbox topPlayaCheckbox;
    public UICheckbox myHeroesCheckbox;

    public UILabel noHeroLabel;

    public UILabel tabLabel;

    public GameObject buddyBlockButton;
    public UISprite buddyBlockButtonSprite;
    public UILabel buddyBlockButtonLabel;
    public UILabel refreshLabel;

    public GameObject hireButton;

    private HeroListItem currItem;

    /// <summary>
    /// Party slot being filled, taken from Open's first parameter.
    /// </summary>
    private int index;
    /// <summary>
    /// Slot that Filter should auto-click after a rebuild; -1 means none. SetHeroes arms it with 0,
    /// and Filter resets it after one use.
    /// </summary>
    private int slotIndex = -1;

    /// <summary>
    /// Set by OnSocialConnect so the next ProcessHeroes opens the Friends tab instead of Top.
    /// </summary>
    private bool filterFriends;
    private bool isHireFriend = false;

    private Mercenaries currentTab = Mercenaries.Mine;

    /// <summary>
    /// Comparison for List.Sort that puts heroes with the highest Exp first, with nulls ahead of
    /// all heroes. For example, me.Exp 100 and otherHero.Exp 300 give 200, a positive result, so me
    /// sorts after otherHero.
    /// </summary>
    private int SortStuff(HeroData me, HeroData otherHero)
    {
        if (otherHero == null)
        {
            if (me == null)
                return 0;
            else
                return 1;
        }
        else if (me == null)
            return -1;

        return ((int)otherHero.Exp - (int)me.Exp);
    }

    public override void Open(object[] param)
    {
        base.Open(param);
        // The first element must be the slot index as an int, or this cast throws.
        index = (int)param[0];

        title = Language.Get("Screens:Title.Tavern");
    }

    public void SetHeroes(ArrayList friends,ArrayList top, Mercenaries openedTab = Mercenaries.None)
    {

        //Let's remove current and self hero from the list
        slotIndex = -1;
        // 1 - index picks the other of the two party slots, so index is expected to be 0 or 1. The
        // hero in that other slot is left out of every list, and so is the account's own hero.
        HeroData currHero = ((HeroData)Hero.party[1 - index].heroView);

        HeroData selfHero = ((HeroData)AccountState.CurrentHero);

        slots = new List<HeroListItem>(Mathf.Max(friends.Count, top.Count));

        this.friends = new List<HeroData>(friends.Count);
        topPlayers = new List<HeroData>(top.Count);
        myHeroes = new List<HeroData>(3);

        HeroData data;

        foreach (object obj in top)
        {
            data = new HeroData(HeroResponseData.Deserialize(obj));

            if (data != currHero && data != selfHero)
            {
                topPlayers.Add(data);
            }
        }

        // Sorting happens before the slot's hero is moved to the front below, so that hero stays
        // first whatever its experience.
        topPlayers.Sort(SortStuff);

        foreach (object obj in friends)
        {
            data = new HeroData(HeroResponseData.Deserialize(obj));
            if (data != currHero && data != selfHero)
            {
                this.friends.Add(data);
            }
        }

        this.friends.Sort(SortStuff);

        foreach (HeroView heroView in AccountState.GetMyHeroes())
        {
            data = (HeroData)heroView;
            if (data != currHero && data != selfHero)
            {
                myHeroes.Add(data);
            }
        }

        myHeroes.Sort(SortStuff);

        //Ensure that the hero in this party slot is at the top of the list
        HeroData targetHero = ((HeroData)Hero.party[index].heroView);

        Mercenaries openTab = openedTab;

        // An explicit openedTab always wins. Otherwise the tab is the list that holds the slot's
        // current hero, which is moved to index 0. A hero found in no list is put at the front of
        // topPlayers. For example, a hero in myHeroes with openedTab None opens Mine with that
        // hero first.
        if (myHeroes.Contains(targetHero))
        {
            openTab = (openedTab == Mercenaries.None ? Mercenaries.Mine : openedTab);
            myHeroes.Remove(targetHero);
            myHeroes.Insert(0, targetHero);
        }
        else if (this.friends.Contains(targetHero))
        {
            openTab = (openedTab == Mercenaries.None ? Mercenaries.Friends : openedTab);
            this.friends.Remove(targetHero);
            this.friends.Insert(0, targetHero);
        }
        else if (topPlayers.Contains(targetHero))
        {
            openTab = (openedTab == Mercenaries.None ? Mercenaries.Top : openedTab);
            topPlayers.Remove(targetHero);
            topPlayers.Insert(0, targetHero);
        }
        else
        {
            openTab = (openedTab == Mercenaries.None ? Mercenaries.Top : openedTab);
            topPlayers.Insert(0,targetHero);
        }

        SelectTab(openTab);

        // slotIndex becomes 0 only after SelectTab returns, so a later Filter call, such as the
        // one in ProcessHeroes, clicks slot 0, which holds the slot's current hero.
        slotIndex = 0;
    }

    private void SelectTab(Mercenaries tab)
    {
        currentTab = tab == Mercenaries.None ? Mercenaries.Top : tab;

        // Tabs are switched through the checkboxes; Filter runs from a checkbox's change callback.
        // None falls back to Top.
        if (tab == Mercenaries.Mine)
        {
            topPlayaCheckbox.startsChecked = false;
            myHeroesCheckbox.isChecked = true;
        }
        else if (tab == Mercenaries.Friends)
        {
            topPlayaCheckbox.startsChecked = false;
            friendsCheckbox.isChecked = true;
        }
        else if (tab == Mercenaries.Top)
        {
            topPlayaCheckbox.isChecked = true;
        }
        else
        {
            topPlayaCheckbox.isChecked = true;
        }
    }

    /// <summary>
    /// called on callback after CheckBox value changed
    /// </summary>
    /// <param name="type"></param>
    public void Filter(Mercenaries type)
    {
        List<HeroData> filtered = null;

        // Hire reads currentTab to decide whether the friend level cap applies.
        currentTab = type;

        switch (type)
        {
            case Mercenaries.Mine:
                filtered = myHeroes;
                buddyBlockButton.gameObject.SetActive(false);
                noHeroLabel.gameObject.SetActive(false);

                tabLabel.text = Language.Get("Tavern.Your.Label", "Screens");

                break;
            case Mercenaries.Friends:
                filtered = friends;
                buddyBlockButton.gameObject.SetActive(true);
                // When Facebook is not connected, the tab shows the not-connected message and the
                // list is emptied. Because filtered refers to the friends field, the stored
                // friends list itself is cleared.
                bool connected = CredentialsManager.Instance.IsConnected(LoginInfoKind.Facebook);
                buddyBlockButtonLabel.gameObject.SetActive(true);
                // BuddyButtonClicked reads the refresh label's visibility as its mode. It is
                // hidden on Friends, so the button goes to Facebook, and shown on Top, so the
                // button refetches the lists.
                refreshLabel.gameObject.SetActive(false);
                buddyBlockButtonLabel.text = Language.Get(connected ? "Friends.FBButton.Invite" : "Friends.FBButton.Connect", "Screens");
                buddyBlockButtonSprite.spriteName = "facebook_connect";
                buddyBlockButtonSprite.MakePixelPerfect();
                noHeroLabel.gameObject.SetActive(filtered.Count < 1 || !connected);
                noHeroLabel.text = Language.Get(connected ? "Party.NoHeroFB" : "Party.NotConnected", "Screens");
                tabLabel.text = Language.Get("Tavern.Buddies.Label", "Screens");
                if (!connected) filtered.Clear();
                break;
            case Mercenaries.Top:
                filtered = topPlayers;
                buddyBlockButton.gameObject.SetActive(true);
                buddyBlockButtonLabel.gameObject.SetActive(false);
                refreshLabel.gameObject.SetActive(true);
                buddyBlockButtonSprite.spriteName = "red_btn_bg";
                buddyBlockButtonSprite.MakePixelPerfect();
                noHeroLabel.gameObject.SetActive(filtered.Count < 1);
                noHeroLabel.text = Language.Get("Party.NoHero", "Screens");
                tabLabel.text = Language.Get("Tavern.Mercs.Label", "Screens");
                break;
            default:
                break;
        }

        // The scroll panel is reset both before and after the grid is rebuilt, so it starts at the
        // top of the new content.
        dPanel.ResetPosition();

        AnimationHelper.ClearChildren(grid.transform);

        slots.Clear();

        for (int i = 0; i < filtered.Count; i++)
        {
            HeroData data = filtered[i];
            HeroListItem item = UIManager.AddUIObjectScaled(heroItemPrefab, grid.gameObject).GetComponent<HeroListItem>();
            item.partScreen = this;
            item.SetHero(data, type);

            slots.Add(item);
        }

        grid.Reposition();

        dPanel.ResetPosition();

        //Let's load our character by default
        if (currItem == null && slotIndex > -1)
        {
            if (slots.Count > slotIndex)
            {
                slots[slotIndex].OnClick();
            }

            slotIndex = -1;
        }
    }

    public void SelectHero(HeroData data, HeroListItem item)
    {
        if (currItem != null)
        {
            currItem.Deselect();
        }

        currItem = item;

        if (null != currUnit)
        {
            // The previous doll is destroyed before a new one is built under root3d, so only one
            // selection doll exists at a time.
            Destroy(currUnit.gameObject);
        }

        currUnit = Inventory.CreateDoll(data, root3d, camera3d, new Vector3(0.0f, -0.45f, 2.0f));

        // Membership is checked against the friends list whatever tab the hero was picked from.
        // The result feeds both the price and the hire statistics.
        isHireFriend = friends.Contains(data);

        attr.SetUnitStats(currUnit, isHireFriend, data);

        // The hire button is hidden when the selected hero already fills this slot.
        hireButton.SetActive(currItem.hero != (HeroData)Hero.party[index].heroView);
    }

    public void Hire()
    {
        if (currUnit == null || currItem.hero == (HeroData)Hero.party[index].heroView)
        {
            return;
        }

        if (currentTab == Mercenaries.Friends)
        {
            // Heroes hired from the Friends tab may not be above the maximum level allowed for the
            // current hero's level. For example, if the maximum is 20, a level 21 friend shows the
            // HireLevel alert and the hire stops.
            int currentLevel = AccountState.CurrentHeroLevel;
            int min;
            int max;
            GameParams.GetMinMaxHeroLevelForParty(currentLevel, out min, out max);


            if(currItem.hero.Level > max)
            {
                AlertManager.ShowAlert(Language.Get("Errors:HireLevel.Title"), Language.GetFormatted("Errors:HireLevel.Message", max));
                return;
            }
        }

        string text;

        // A zero gold and crystal price, as set for the account's own heroes, uses the HireOwn
        // text. Otherwise AlertManager.CheckPrice must accept the price before the confirmation is
        // shown.
        if (attr.gold == 0 && attr.crystals == 0)
        {
            text = string.Format(Language.Get("Screens:Party.HireOwn"), currItem.hero.AccountName);
        }
        else if (!AlertManager.CheckPrice(attr.Price))
        {
            return;
        }
        else
        {
            text = Language.GetFormatted("Screens:Party.HireOther", currItem.hero.AccountName, attr.Price.ToPriceStr());
        }

        AlertManager.ShowAlertOkCancel(Language.Get("Screens:Party.ConfirmHire"), text, OnBuyConfirm);
    }

    public void OnBuyConfirm()
    {
        // The response handler is registered before the request is sent. The loading alert shown
        // here is hidden again in OnHeroBought.
        CustomNetwork.onBuyHeroForPartyHandler = OnHeroBought;
        // Sends the id of the hero now in the slot, the id of the chosen hero, and the price from
        // the attributes panel.
        CustomNetwork.RequestBuyHeroForParty(Hero.party[index].heroView.Id, currItem.hero.Id, attr.gold, attr.crystals);
        AlertManager.ShowLoadingAlert(null);
    }

    public void OnHeroBought(OperationResponse response)
    {
        // Unregisters itself, so later purchase responses are not routed here unless it is
        // registered again.
        CustomNetwork.onBuyHeroForPartyHandler = null;

        AlertManager.HideAlert();

        if (response.ReturnCode != (short)OperationResultCode.Ok)
        {
            Logger.WriteInfo(LevelType.ACTION, LogOperation.RESPONSE, "Hire hero for party failed {0}.", response.ReturnCode);
            AlertManager.ShowAlert(Language.Get("Screens:Party.Error"), Language.Get("Screens:Party.FailHire"));
        }
        else
        {
            Logger.WriteInfo(LevelType.ACTION, LogOperation.RESPONSE, "Hire hero for party {0}.", currItem.hero.Id);
            //Clean Party
            UIManager.Instance.RemoveHeroIcon(Hero.party[index]);
            Destroy(Hero.party[index].gameObject);
            Hero.party.RemoveAt(index);

            //Add
            GameObject heroPrefab = BaseGameManager.LoadPrefab(currItem.hero.Type);

            GameObject heroObject = (GameObject)Instantiate(heroPrefab, Vector3.zero, Quaternion.identity);

            BaseUnit heroUnit = heroObject.GetComponent<BaseUnit>();

            Hero.AddPartyMember(heroUnit, currItem.hero, index);

            // The account state is updated, and the current hero's party entry at this index is
            // pointed at the new hero id.
            AccountState.UpdateHero(currItem.hero);

            ((HeroData)AccountState.CurrentHero).ChangeParty(index, currItem.hero.Id);

            Statistics.AddTavernEvent("Gold Purchase", currItem.hero.Level, attr.gold);
            Statistics.AddFlurryEvent("Tavern", new object[] {
                "HireHeroLevel", currItem.hero.Level,
                "HireHeroType", currItem.hero.Type,
                "IsFriend", isHireFriend,
                "GoldPrice", attr.gold
            }
            );

            // The screen closes only after a successful hire; after a failure it stays open behind
            // the error alert.
            ScreenController.Back();
        }
    }

    public void ShowProfileClicked()
    {
        if (currUnit == null)
        {
            return;
        }

        UIManager.Instance.ShowProfile(new object[] {
            currItem.hero,
            currItem.hero.AccountId
        });
    }

    public void BuddyButtonClicked()
    {       
        if(refreshLabel.gameObject.activeSelf)
        {
            AlertManager.ShowLoadingAlert(null);
            TavernScreen.GetHeroes(ProcessHeroes);
        }
        else
        {
            FbButtonClicked();
        }
    }   

    public void FbButtonClicked()
    {
        // When logged in, the button invites friends who do not use the app; otherwise it connects
        // the account first.
        if (CredentialsManager.Instance.GetCredentials(LoginInfoKind.Facebook).IsLoggedIn)
        {
            FbInvite();
        }
        else
        {
            FbConnect();
        }
    }

    private void FbInvite()
    {
        CredentialsFB fb = (CredentialsFB)CredentialsManager.Instance.GetCredentials(LoginInfoKind.Facebook);

        fb.ShowFriendPickerToInvite(true, 0, FacebookFriendFilter.Filter_AppNonUsers);
    }

    private void FbConnect()
    {
        CredentialsManager.Instance.ConnectAccountToSocialNetwork(LoginInfoKind.Facebook, OnSocialConnect);
    }

    private void OnSocialConnect(LoginInfoKind kind, int errorCode)
    {
        // Any code other than Ok and the one listed shows a connect error. In every case the lists
        // are fetched again with filterFriends set, so the Friends tab opens with the new result.
        if (errorCode != NetworkError.Ok && errorCode != 32728)
        {
            ConnectSession.ShowConnectErrorMessage(errorCode);
        }

        filterFriends = true;
        AlertManager.ShowLoadingAlert(null);
        TavernScreen.GetHeroes(ProcessHeroes);
    }

    public void ProcessHeroes(OperationResponse response)
    {
        AlertManager.HideAlert();

        // After a failed response only the loading alert is hidden, and the lists stay as they
        // were.
        if (response.ReturnCode == (short)OperationResultCode.Ok)
        {
            SetHeroes((ArrayList)response.Parameters[Keys.ParamPartyFriends],
                      (ArrayList)response.Parameters[Keys.ParamPartyTop],
                      filterFriends ? Mercenaries.Friends : Mercenaries.Top);
            // Both calls get the same tab. SetHeroes selects it and arms slotIndex, then Filter
            // builds it and clicks slot 0 if nothing is selected yet.
            Filter(filterFriends ? Mercenaries.Friends : Mercenaries.Top);
            filterFriends = false;
        }
        
    }

    public override void ScreenWillAppear()
    {
        base.ScreenWillAppear();
        // UpdateFBFriends sends the friends who play the game to the server and does nothing when
        // an error is reported.
        FacebookHelper.Instance.GetFriendsInGameIfNeeded(UpdateFBFriends);
    }

    private void UpdateFBFriends(List<string> friendsInGame, string error)
    {
        if (error != null) return;

        CustomNetwork.RequestUpdateFBFriends(friendsInGame);
    }
}

/*
 * Shows a player's profile: a 3D hero doll with equipment slots and stats, campaign and kill
 * progress from the server, and friend, block and message actions. Open accepts a BaseUnit, an
 * account id, or a HeroView followed by an account id. The doll is built at once when a hero view
 * is known; otherwise it is built when the profile response arrives. Responses are kept in a
 * static cache keyed by account id and reused for twenty minutes across screen instances;
 * otherwise they are requested over CustomNetwork. FriendsManager relation changes refresh the
 * friend and block labels.
 */
using System.Collections.Generic;
using UnityEngine;
using ExitGames.Client.Photon;
using Epic.DataCommon.Helpers;

public class UIProfile : UIScreen
{
  public GameObject personalMessagesPrefab;
  public GameObject root3d;
  public Camera inventoryCam;
  private BaseUnit unit;
  /// <summary>
  /// Maps an account id to the Util.Now time the response was stored, paired with the response
  /// itself. It is shared by every profile screen.
  /// </summary>
  private static Dictionary<long, KeyValuePair<int, HeroProfileResponse>> cachedHerosData = new Dictionary<long, KeyValuePair<int, HeroProfileResponse>>();
  private HeroView heroView;

  public HeroLevel heroLevel;
  public UILabel attackLabel;
  public UILabel defenseLabel;
  public UILabel healthLabel;
  public UILabel manaLabel;
  public UILabel heroLevelLabel;
  public UILabel experienceLabel;
  public UILabel maxHeroLevelLabel;
  public UILabel campaignProgressLabel;
  public UILabel guildLabel;
  public UILabel gloryLabel;
  public UILabel bossLabel;
  public UILabel mobLabel;
  public UILabel friendsLabel;
  public UILabel rankLabel;
  public UILabel addFriendlabel;
  public UILabel blockLabel;

  public GameObject buttonsBlock;
  public GameObject myButtonsBlock;

  public EquipmentSlot[] slots;

  /// <summary>
  /// Set by LoadHeroPrefab, so the response handler builds the doll only when Open had no hero view
  /// to build it from.
  /// </summary>
  bool heroPrefabLoaded = false;
  private const int profileLifetime = 20 * 60; // 20 mins
  private long currentId;

  public override void Open(params object[] param)
  {
    // A BaseUnit gives its hero view through its BaseCharacter components. The last form reads
    // param[0] as a HeroView and param[1] as a boxed long.
    if (param[0] is BaseUnit)
    {
      var hView = GetHeroView(param[0] as BaseUnit);
      LoadHeroPrefab(hView);
      currentId = hView.AccountId;
    }
    else if (param[0] is long)
    {
      currentId = (param[0] as long?).Value;
    }
    else
    {
      LoadHeroPrefab(param[0] as HeroView);
      currentId = (param[1] as long?).Value;
    }
    // A cache entry is used while its age in seconds is at most profileLifetime. For example, an
    // entry stored 1200 seconds ago is used, while one stored 1201 seconds ago is requested again.
    if (cachedHerosData.ContainsKey(currentId) && (Util.Now - cachedHerosData[currentId].Key) <= profileLifetime)
    {
      ProfileInfoReceived(cachedHerosData[currentId].Value);
    }
    else
    {
      // The handler is attached before the request is sent. The HeroProfileResponse overload
      // detaches it again on either path.
      CustomNetwork.onHeroProfileHandler += ProfileInfoReceived;
      CustomNetwork.RequestHeroProfile(currentId);
      AlertManager.ShowLoadingAlert(null);
    }
  }

  void ProfileInfoReceived(OperationResponse response)
  {
    AlertManager.HideAlert();
    var responseData = HeroProfileResponse.Deserialize(response.Parameters);
    ProfileInfoReceived(responseData);
    // The entry is stored under currentId with the receive time, so reopening within the lifetime
    // skips the request.
    cachedHerosData[currentId] = new KeyValuePair<int, HeroProfileResponse>(Util.Now, responseData);
  }

  void ProfileInfoReceived(HeroProfileResponse responseData)
  {
    CustomNetwork.onHeroProfileHandler -= ProfileInfoReceived;

    // When Open was given only an account id, the doll is built from the received profile data.
    if (!heroPrefabLoaded)
    {
      var data = new HeroData(responseData);
      LoadHeroPrefab(data);
    }
    SetProgressStats(responseData);
  }

  public static HeroView GetHeroView(BaseUnit unit)
  {
    // The first BaseCharacter component that has a hero view is used. When none has one, the miss
    // is logged and null is returned.
    var gameLogics = unit.GetComponents<BaseCharacter>();
    foreach (var logic in gameLogics)
    {
      if (logic.heroView != null)
      {
        return logic.heroView;
      }
    }

    Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "Hero view not found for unit: {0}", unit);
    return null;
  }

  void Awake()
  {
    FriendsManager.Instance.infoChangedDelegate += RelationChanged;
  }
  
  void Start()
  {
    // Slots are assigned both here and in LoadHeroPrefab, which covers a hero view loaded either
    // before or after Start.
    SetHeroViewToSlots();
  }

  private void SetHeroViewToSlots()
  {
    if (heroView != null && slots != null)
    {
      foreach (var slot in slots)
      {
        slot.HeroView = heroView;
      }
    }
  }

  public override void ScreenRestored()
  {
    foreach (var slot in slots)
    {
      slot.UpdateItem();
    }
  }

  void OnDestroy()
  {
    FriendsManager.Instance.infoChangedDelegate -= RelationChanged;
  }

  void LoadHeroPrefab(HeroView heroView)
  {
    heroPrefabLoaded = true;
    this.heroView = heroView;
    unit = Inventory.CreateDoll(heroView, root3d.transform, inventoryCam, new Vector3(0f, -1.2f, 2f));
    // Your own profile shows myButtonsBlock, and another player's profile shows buttonsBlock. In
    // Infinity Tower mode neither is shown.
    var isSelfProfile = heroView.AccountId == AccountState.Id;
    buttonsBlock.SetActive(!isSelfProfile && !AccountState.isInfinityTower);
    myButtonsBlock.SetActive(isSelfProfile && !AccountState.isInfinityTower);
    title = heroView.AccountName;
    heroLevel.Hero = heroView;
    var bonus = heroView.HeroInventory.CalculateStatsBonus();
    defenseLabel.text = InvStat.StatWithBonusToString(InvStat.Identifier.Armor, unit, bonus);
    attackLabel.text = InvStat.StatWithBonusToString(InvStat.Identifier.Damage, unit, bonus);
    healthLabel.text = InvStat.StatWithBonusToString(InvStat.Identifier.Health, unit, bonus);
    manaLabel.text = InvStat.StatWithBonusToString(InvStat.Identifier.Mana, unit, bonus);
    heroLevelLabel.text = unit.level.ToString();
    experienceLabel.text = HeroLevel.GetProgress(heroView).ToString() + "%";
    // This placeholder stays until SetProgressStats fills in the maximum hero level from the
    // server.
    maxHeroLevelLabel.text = Language.Get("General.NoData");
    ChangeFriendLabel();
    ChangeBlockLabel();
    SetHeroViewToSlots();
  }

  public void SetProgressStats(HeroProfileResponse responseData)
  {
    // LevelProgress is divided by 29, turned into a percent, kept at zero or above and rounded to
    // a whole number. For example, 14 gives 48.28, shown as "48%".
    campaignProgressLabel.text = string.Format("{0:0}", Mathf.Max(((responseData.LevelProgress / 29f) * 100f), 0)) + "%";
    maxHeroLevelLabel.text = responseData.MaxHeroLevel.ToString();
    mobLabel.text = responseData.MobsKill.ToString();
    bossLabel.text = responseData.BossesKill.ToString();
    guildLabel.text = "None";
    gloryLabel.text = responseData.Reputation.ToString();
    friendsLabel.text = responseData.FriendsCount.ToString();
    rankLabel.text = responseData.Rank.ToString();
  }

  private void ChangeFriendLabel()
  {
    addFriendlabel.text = Language.Get(FriendsManager.Instance.IsFriend(heroView.AccountId) ?
        "Screens:Profile.RemoveFriend" :
        "Screens:Profile.AddFriend");
  }

  private void ChangeBlockLabel()
  {
    var relation = FriendsManager.Instance.GetRelation(heroView.AccountId);
    blockLabel.text = Language.Get(relation == Epic.DataCommon.Types.RelationType.Block ? "Screens:Profile.UnblockFriend" : "Screens:Profile.BlockFriend");
  }

  void AddFriendClicked()
  {
    var isFriend = FriendsManager.Instance.IsFriend(heroView.AccountId);
    if (isFriend)
    {
      AlertManager.ShowAlertOkCancel(Language.Get("Screens:Friends.RemoveFriendConfirm.Title"),
        Language.GetFormatted("Screens:Friends.RemoveFriendConfirm.Message", heroView.AccountName)
        , RemoveFriend);
    }
    else
    {
      // A friend request is sent while the in-game friend count is at most limitInGameFriends;
      // above that, an overflow alert is shown instead.
      if (FriendsManager.Instance.GetInGameFriendsCount() <= FriendsManager.Instance.limitInGameFriends)
      {
        FriendsManager.Instance.ChangeRelation(heroView.AccountId, heroView.AccountName, Epic.DataCommon.Types.RelationType.Friend);
      }
      else
      {
        AlertManager.ShowAlert(Language.Get("Errors:FriendsOverflow.Title"), Language.Get("Errors:FriendsOverflow.Desc"));
      }
    }
  }

  void RemoveFriend()
  {
    FriendsManager.Instance.ChangeRelation(heroView.AccountId, heroView.AccountName, Epic.DataCommon.Types.RelationType.Removed);
  }

  void BlockFriendClicked()
  {
    var relation = FriendsManager.Instance.GetRelation(heroView.AccountId);
    // Toggles between Block and None; any other relation, including Friend, becomes Block.
    if (relation == Epic.DataCommon.Types.RelationType.Block)
    {
      relation = Epic.DataCommon.Types.RelationType.None;
    }
    else
    {
      relation = Epic.DataCommon.Types.RelationType.Block;
    }
    FriendsManager.Instance.ChangeRelation(heroView.AccountId, heroView.AccountName, relation);
  }

  void RelationChanged()
  {
    ChangeFriendLabel();
    ChangeBlockLabel();
  }
  
  void MessageButtonClicked()
  {
    // The message window is parented under the alert camera, moved to the Alert layer, and placed
    // at z 10.
    var messagesObj = UIManager.AddUIObjectScaled(personalMessagesPrefab, AlertManager.GetAlertCamera().gameObject);
    NGUITools.SetLayer(messagesObj, LayerMask.NameToLayer("Alert"));
    messagesObj.GetComponent<PersonalMessagesUI>().ChatWith(heroView.AccountId, heroView.AccountName, MessagesParentScreen.Profile);
    messagesObj.transform.localPosition = new Vector3(0f, 0f, 10f);
  }

  void CloseButtonClick()
  {
    ScreenController.Close();
    UIManager.Instance.HideHud();
  }

  public void ShowInventory()
  {
    ScreenController.LoadScreen(NPC.ScreenNames.Inventory);
  }

  public void ShowRating()
  {
    ScreenController.LoadScreen(NPC.ScreenNames.RatingMenu);
  }
  
  public void ShowEvents()
  {
    ScreenController.LoadScreen(NPC.ScreenNames.EventsList);
  }
}

/*
 * Runs the daily bonus popup. It builds one icon per daily reward of AccountState.dailyBonusQuest,
 * marks each day as past, current or upcoming, and lets the player claim today's reward.
 * ClaimReward sends a quest completion request and waits on CustomNetwork.onQuestCompleteHandler.
 * The response handler detaches itself, checks the day, removes the quest from the client list,
 * clears the availability flag and records statistics. Once the flag is cleared, the same button
 * only closes the popup. It moves on to the active promotions popup when a gift or promotion is
 * available.
 */
using Epic.Data.Common.QuestModel;
using UnityEngine;
using System.Collections.Generic;

public class DailyBonus : MonoBehaviour
{
  public GameObject dailyItemPrefab;
  public GameObject container;
  public List<DailyBonusIcon> icons;
  public UILabel buttonLabel;

  protected virtual void OnEnable()
  {
    // Keeps Escape from dismissing this popup while it is enabled.
    InputManager.PopupAllowEscape = false;
  }

  void OnDisconnectedFromPhoton()
  {
    // Detaches a pending completion callback when the connection drops.
    CustomNetwork.onQuestCompleteHandler -= OnQuestCompleteHandler;
  }

  private void Start()
  {
    // Day is a zero-based index into the reward list. For example, Day 2 marks icons 0 and 1 as
    // past, icon 2 as current and the rest as upcoming, labelled Day 1, Day 2 and so on.
    var activeDay = AccountState.dailyBonusQuest.Day;
    var rewards = AccountState.dailyBonusQuest.GetRewardDaily;
    for (int i = 0; i < rewards.Length; i++)
    {
      // Icons already in the list are reused in order. A new one is created from the prefab only
      // when the list is shorter than the reward count.
      var item = icons.Count < i+1 ? AddItem() : icons[i];
      item.SetReward(rewards[i]);
      item.SetDay(i == activeDay, i+1);
      if (i < activeDay)
      {
        item.SetIconType(DailyBonusIcon.IconType.PastDay);
      }
      else if (i == activeDay)
      {
        item.SetIconType(DailyBonusIcon.IconType.CurrentDay);
      }
      else
      {
        item.SetIconType(DailyBonusIcon.IconType.NextDay);
      }
    }

    buttonLabel.text = Language.Get("Screens:DailyBonus.BuyButton");
  }

  public DailyBonusIcon AddItem()
  {
    var dailyItem = NGUITools.AddChild(container, dailyItemPrefab);
    var dailyItemComponent = dailyItem.GetComponent<DailyBonusIcon>();
    icons.Add(dailyItemComponent);
    return dailyItemComponent;
  }

  public void ClaimReward()
  {
    // After a successful claim this flag is false, so a second press closes the popup instead of
    // sending another request.
    if (!AccountState.isDailyBonusAvailable)
    {
        ClosePopup();
        return;
    }

    if (EffectsManager.instance != null)
    {
      var reward = AccountState.dailyBonusQuest.GetRewardDaily[AccountState.dailyBonusQuest.Day];

      switch (reward.type)
      {
        case QuestRewardType.Crystal:
          EffectsManager.instance.PlaySFX("CrystalBonusSFX");
          break;
        case QuestRewardType.Gold:
          EffectsManager.instance.PlaySFX("GoldBonusSFX");
          break;
        case QuestRewardType.Item:
          EffectsManager.instance.PlaySFX("ScrollInSFX");
          break;
        default:
          EffectsManager.instance.PlaySFX("GoldBonusSFX");
          break;
      }
    }

    // The loading alert stays up until OnQuestCompleteHandler hides it.
    AlertManager.ShowLoadingAlert(null);
    Logger.WriteInfo(LevelType.ACTION, LogOperation.REQUEST,  "Complete quest {0}, type {1}, reward {2}.", AccountState.dailyBonusQuest.Id, AccountState.dailyBonusQuest.Type.ToString(), AccountState.dailyBonusQuest.GetRewardStr());
    CustomNetwork.RequestCompleteQuest(AccountState.dailyBonusQuest.Id);
    CustomNetwork.onQuestCompleteHandler += OnQuestCompleteHandler;
  }

  void OnQuestCompleteHandler(ExitGames.Client.Photon.OperationResponse response)
  {
    CustomNetwork.onQuestCompleteHandler -= OnQuestCompleteHandler;
    AlertManager.HideAlert();
    // On a failed response the day is not checked and the flag stays set, so the player can press
    // the button again.
    if (response.ReturnCode != 0)
    {
      Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "Failed to complete daily bonus quest. Code: {0}, message: {1}.", response.ReturnCode, response.DebugMessage);
      AlertManager.ShowAlertLang("Screens:Quests.CompleteFailed");
      return;
    }
    var dayId = AccountState.dailyBonusQuest.Day;
    var rewards = AccountState.dailyBonusQuest.GetRewardDaily;
    var rew = new Epic.DataCommon.Types.Funds(0, 0, 0);
    // Only the field that matches the reward type is filled. An Item reward, or a day past the end
    // of the list, records all-zero funds. For example, a Gold reward with data 500 gives
    // Funds(500, 0, 0).
    if (rewards.Length > dayId)
    {
      var reward = rewards[dayId];
      rew = new Epic.DataCommon.Types.Funds(
        reward.type == QuestRewardType.Gold ? reward.data : 0,
        reward.type == QuestRewardType.Crystal ? reward.data : 0,
        reward.type == QuestRewardType.Teeth ? reward.data : 0);
    }

    icons[dayId].SetCheckedAnimated();
    // The claimed quest leaves the client's list, as the quest screen drops a completed one.
    AccountState.serverQuests.Remove(AccountState.dailyBonusQuest);
    AccountState.isDailyBonusAvailable = false;
    UIManager.TheMainUI.UpdatePromotionButton();
    // Statistics use the one-based day number, which matches the labels set in Start.
    Statistics.AddBonusFundsReceiveEvent(BonusType.Daily, dayId+1, rew);
    Statistics.AddFlurryFundsEvent("FundsReceive", rew,
      "RewardSource", RewardSource.DailyBonus,
      "DayNumber", (dayId + 1));
    buttonLabel.text = Language.Get("General.OK");
  }

  private void ClosePopup()
  {
    // A free gift takes precedence over the promotion with the least time left, and it becomes the
    // pack the promotions popup opens with.
    if (PromotionManager.IsFreeGiftAvailable() || PromotionManager.IsPromotionAvailable())
    {
      if (PromotionManager.IsFreeGiftAvailable())
      {
        UIActivePromotions.packForStart = PromotionManager.GetGiftPack();
      }
      else
      {
        UIActivePromotions.packForStart = PromotionManager.GetMinTimePack();
      }
      PopUpController.OpenPopUp(Popups.ActivePromotions, false);
    }
    else
    {
      PopUpController.ClosePopUp();
    }
  }
}

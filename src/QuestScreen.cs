using System;
using System.Collections.Generic;
using Epic.Data.Common.QuestModel;
using Epic.DataCommon.Types;
using ExitGames.Client.Photon;
using UnityEngine;

/// <summary>
/// The quest screen (ScreenController's Quests): the player's quests in its list, and the one tapped
/// there with its description, objective and reward, and what can be done with it now: accept it
/// while it is available, refuse it while it may be (CanRefuse), claim the reward once it is completed.
/// A quest of the server's goes to the server by its id; a local one's status bits change
/// (LocalQuestsBase). An accepted quest is the one the map follows (QuestRouter).
/// </summary>
public class QuestScreen : UIScreen
{
    public QuestList list;
    public GameObject detailsBlock;
    public UILabel nameLabel;
    public UILabel descriptionLabel;
    public UILabel objectiveLabel;
    public UIGrid rewardGrid;
    public GameObject rewardItemPrefab;
    public GameObject acceptButton;
    public GameObject refuseButton;
    public GameObject completeButton;

    private BaseQuest quest;

    public override void Open(object[] param)
    {
        Show(null);
    }

    private void OnDestroy()
    {
        CustomNetwork.onQuestAcceptHandler -= OnAccepted;
        CustomNetwork.onQuestCancelHandler -= OnRefused;
        CustomNetwork.onQuestCompleteHandler -= OnCompleted;
    }

    /// <summary>
    /// The quest's details, or none when it is null.
    /// </summary>
    public void Show(BaseQuest shown)
    {
        quest = shown;
        detailsBlock.SetActive(quest != null);
        if (quest == null)
        {
            return;
        }
        nameLabel.text = quest.Name;
        descriptionLabel.text = quest.Description;
        objectiveLabel.text = quest.Objective;
        AnimationHelper.ClearChildren(rewardGrid.transform);
        foreach (InvGameItem item in quest.GetRewardItems())
        {
            NGUITools.AddChild(rewardGrid.gameObject, rewardItemPrefab).GetComponent<UIQuestRewardItem>().Set(item);
        }
        rewardGrid.Reposition();
        acceptButton.SetActive(quest.IsAvailable);
        refuseButton.SetActive(quest.CanRefuse);
        completeButton.SetActive(quest.IsCompleted);
    }

    private void Accept()
    {
        Send(LocalQuestStatus.Accept, ref CustomNetwork.onQuestAcceptHandler, OnAccepted, CustomNetwork.RequestAcceptQuest);
    }

    private void Refuse()
    {
        Send(LocalQuestStatus.Refuse, ref CustomNetwork.onQuestCancelHandler, OnRefused, CustomNetwork.RequestCancelQuest);
    }

    private void Complete()
    {
        Send(LocalQuestStatus.Reward, ref CustomNetwork.onQuestCompleteHandler, OnCompleted, CustomNetwork.RequestCompleteQuest);
    }

    /// <summary>
    /// A local quest's new status, or the server quest's request with the handler of its reply.
    /// </summary>
    private void Send(LocalQuestStatus status, ref OperationHandler handler, OperationHandler onReply, Action<long> request)
    {
        AlertManager.ShowLoadingAlert(null);
        if (quest.IsLocal)
        {
            LocalQuestsBase.Change(((LocalQuest)quest).LocalId, status, OnLocalChanged);
            return;
        }
        handler += onReply;
        request(quest.Id);
    }

    private void OnAccepted(OperationResponse response)
    {
        CustomNetwork.onQuestAcceptHandler -= OnAccepted;
        if (Succeeded(response))
        {
            quest.MarkAccepted();
            Changed(quest, true);
        }
    }

    private void OnRefused(OperationResponse response)
    {
        CustomNetwork.onQuestCancelHandler -= OnRefused;
        if (Succeeded(response))
        {
            quest.MarkInitial();
            Changed(quest, false);
        }
    }

    private void OnCompleted(OperationResponse response)
    {
        CustomNetwork.onQuestCompleteHandler -= OnCompleted;
        if (Succeeded(response))
        {
            AccountState.serverQuests.Remove(quest);
            Rewarded();
        }
    }

    /// <summary>
    /// The local quests are made again from the new bits; the one claimed is gone from them.
    /// </summary>
    private void OnLocalChanged(OperationResponse response)
    {
        if (!Succeeded(response))
        {
            return;
        }
        bool rewarded = quest.Status == QuestStatus.Rewarded;
        AccountState.UpdateLocalQuests(false);
        if (rewarded)
        {
            Rewarded();
            return;
        }
        foreach (BaseQuest local in AccountState.Quests)
        {
            if (local.IsLocal && local.Id == quest.Id)
            {
                Changed(local, local.IsAccepted);
            }
        }
    }

    /// <summary>
    /// The reward's items join the account (the server's reply brings its funds) and are shown.
    /// </summary>
    private void Rewarded()
    {
        List<InvGameItem> reward = quest.GetRewardItems();
        AccountState.AddGeneratedItems(reward);
        AlertManager.ShowItemsAlert(reward, AlertManager.HideAlert);
        Changed(null, false);
    }

    /// <summary>
    /// The list, the details and every quest listener (the NPCs' signs, the map) see the change; the
    /// map follows the quest just accepted, and no longer the one refused or claimed.
    /// </summary>
    private void Changed(BaseQuest shown, bool follow)
    {
        if (follow)
        {
            QuestRouter.RoutedQuest = shown;
        }
        else if (QuestRouter.RoutedQuest != null && QuestRouter.RoutedQuest.Id == quest.Id)
        {
            QuestRouter.RoutedQuest = null;
        }
        list.Filter(SlotType.None);
        Show(shown);
        CustomNetwork.NotifyQuestsChanged();
    }

    private static bool Succeeded(OperationResponse response)
    {
        AlertManager.HideAlert();
        if (response.ReturnCode != 0)
        {
            AlertManager.ShowOperationFailedAlert();
            return false;
        }
        return true;
    }
}

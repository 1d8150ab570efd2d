/*
 * Keeps a client-side map of relations keyed by user id. Server responses reach it through
 * CustomNetwork handlers that are registered when the singleton is first created. A full list
 * replaces the map, online status is merged into the existing entries, and a relation change is
 * sent with a loading alert and applied only when its response succeeds. Queries read only the
 * map, and infoChangedDelegate is raised after each update so that views can refresh.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Epic.DataCommon.Types;
using Epic.DataCommon.Helpers;
using OperationResponse = ExitGames.Client.Photon.OperationResponse;

public class FriendsManager
{
    private static FriendsManager instance = null;

    public static FriendsManager Instance
    {
        get
        {
            // The handlers are hooked up only on first creation, so each response reaches a single
            // manager.
            if (instance == null)
            {
                instance = new FriendsManager();

                CustomNetwork.onRelationListHandler     += instance.FriendsListRequested;
                CustomNetwork.onChangeRelationHandler   += instance.RelationChanged;
                CustomNetwork.onOnlineFriendsHandler    += instance.OnlineFriendsRequested;
            }

            return instance;
        }
    }

    //Changing relation
    RelationResponseData changingData = null;

    //Relation dictionary
    Dictionary<long, RelationResponseData> relationsDict = new Dictionary<long, RelationResponseData>();

    public FriendsInfoChanged infoChangedDelegate;

    /// <summary>
    /// Static time of the last list request, compared against Util.Now; it starts at 0.
    /// </summary>
    private static int lastSyncTime;

    public int limitInGameFriends = 50;

    public void Init()
    {
    }

    public void UpdateFriends(float minUpdateDelay)
    {
        // Throttle: with lastSyncTime 100 and a delay of 30, Now 125 sends nothing, while Now 130
        // sends a request and stamps 130.
        if (Util.Now - lastSyncTime >= minUpdateDelay)
        {
            CustomNetwork.RelationList();
            lastSyncTime = Util.Now;
        }
    }

    void HideFakeAlert()
    {
        AlertManager.HideAlert();
    }

    private void OnlineFriendsRequested(OperationResponse response)
    {
        if (response.ReturnCode != (short)ErrorCode.Ok)
        {
            return;
        }

        Log.i(response.Parameters.ToStringFull());

        ArrayList onlineFriends = (ArrayList)response.Parameters[(byte)(int)ReciveParameter.ONLINE_FRIENDS_LIST];

        // Sets Online on every known relation by whether its id is in the list; ids missing from
        // the map are ignored.
        foreach (long key in relationsDict.Keys)
        {
            relationsDict[key].Online = onlineFriends.Contains(key);
        }

        if (infoChangedDelegate != null)
        {
            infoChangedDelegate();
        }
    }

    //Friend list changed
    private void FriendsListRequested(OperationResponse response)
    {
        // A failed request leaves the old map in place.
        if (response.ReturnCode != (short)ErrorCode.Ok)
        {
            Log.w("Friend list request failed. Return code - " + response.ReturnCode);
            return;
        }

        ArrayList friends = (ArrayList)response.Parameters[(byte)ReciveParameter.LIST];
        SetFriendsList(friends);
    }

    public void SetFriendsList(ArrayList friendsList)
    {
        if (friendsList == null)
        {
            return;
        }

        // A fresh map replaces the old one, so relations absent from the list disappear; a null
        // list leaves the map untouched.
        relationsDict = new Dictionary<long, RelationResponseData>();

        foreach (Dictionary<byte, object> item in friendsList)
        {
            RelationResponseData data = RelationResponseData.Deserialize(item);
            // If a user id appears twice, the later entry wins.
            relationsDict[data.UserId] = data;
        }

        if (infoChangedDelegate != null)
        {
            infoChangedDelegate();
        }
    }

    //Return in-game and facebook friends
    public List<RelationResponseData> GetFriends()
    {
        List<RelationResponseData> newList = new List<RelationResponseData>();
        foreach (RelationResponseData item in relationsDict.Values)
        {
            // Includes both in-game and Facebook friends.
            if (IsFriend(item.UserId))
            {
                newList.Add(item);
            }
        }
        return newList;
    }

    //Get in-game friend count
    public int GetInGameFriendsCount()
    {
        int count = 0;
        foreach (RelationResponseData item in relationsDict.Values)
        {
            if (IsInGameFriend(item.UserId))
            {
                count++;
            }
        }

        return count;
    }

    //Get facebook friend count
    public int GetFacebookFriendCount()
    {
        int count = 0;
        foreach (RelationResponseData item in relationsDict.Values)
        {
            RelationType relation = GetRelation(item.UserId);
            if (relation == RelationType.FbFriend)
            {
                count++;
            }
        }

        return count;
    }

    public bool IsFriend(long userId)
    {
        RelationType friend = GetRelation(userId);
        return friend == RelationType.Friend || friend == RelationType.FbFriend;
    }

    public bool IsInGameFriend(long userId)
    {
        RelationType friend = GetRelation(userId);
        return friend == RelationType.Friend;
    }

    public string GetFacebookId(long userId)
    {
        // Only Facebook friends yield a social id; any other relation, or an unknown user, gives
        // null.
        if (GetRelation(userId) == RelationType.FbFriend)
        {
            return relationsDict[userId].SocialId;
        }

        return null;
    }

    //Get relation type
    public RelationType GetRelation(long userId)
    {
        RelationResponseData data;
        // Unknown users report None.
        if (relationsDict != null && relationsDict.TryGetValue(userId, out data))
        {
            return (RelationType)data.RelationType;
        }

        return RelationType.None;
    }

    //Change relation
    public void ChangeRelation(long userId, string name, RelationType newRelation)
    {
        // Only one pending change is kept: a second call before the response replaces it, and
        // RelationChanged applies whichever change is current.
        changingData = new RelationResponseData();
        changingData.UserId = userId;
        changingData.UserName = name;
        changingData.RelationType = (byte)newRelation;

        Logger.WriteInfo(LevelType.SOCIAL, LogOperation.REQUEST, "User {0} change relation for user {1} to relation {2}.", AccountState.Id, userId, newRelation.ToString());

        // A message goes to the user on every relation change except removal.
        if (newRelation != RelationType.Removed)
        {
            CustomNetwork.SendMessage(userId, Language.Get("Social:Messages.AddToFriendMessage"));
        }
        CustomNetwork.ChangeRelation(userId, newRelation);

        AlertManager.ShowLoadingAlert(null);
    }

    public void RelationChanged(OperationResponse response)
    {
        // The loading alert from ChangeRelation closes whether or not the change succeeded.
        AlertManager.HideAlert();

        if (response.ReturnCode != (short)ErrorCode.Ok)
        {
            Logger.WriteInfo(LevelType.SOCIAL, LogOperation.RESPONSE, "Change relation failed.", response.ReturnCode);
            return;
        }

        Logger.WriteInfo(LevelType.SOCIAL, LogOperation.RESPONSE, "Change relation success.");
        // The locally built record overwrites the entry from the server list, so Online and
        // SocialId are not carried over from the previous entry.
        relationsDict[changingData.UserId] = changingData;

        if (infoChangedDelegate != null)
        {
            infoChangedDelegate();
        }

        // Removal and befriending each get a confirmation alert; other relation types get none.
        if (changingData.RelationType == (byte)RelationType.Removed)
        {
            AlertManager.ShowAlert(
            Language.Get("Screens:Friends.RemoveFriend.Title"),
            Language.GetFormatted("Screens:Friends.RemoveFriend.Message", changingData.UserName));
        }
        else if (changingData.RelationType == (byte)RelationType.Friend || changingData.RelationType == (byte)RelationType.FbFriend)
        {
            AlertManager.ShowAlert(
                Language.Get("Screens:Friends.AddFriend.Title"),
                Language.GetFormatted("Screens:Friends.AddFriend.Message", changingData.UserName));
        }
    }
}

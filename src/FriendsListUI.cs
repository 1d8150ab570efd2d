/*
 * Friends window. Awake subscribes to FriendsManager changes, asks the server for online friends,
 * sets the Facebook prompt texts and requests a friends update. Each change notification rebuilds
 * the whole list from FriendsManager.GetFriends as sorted FriendItem rows. Facebook friends who
 * also play the game are sent to the server.
 */
using System.Collections.Generic;
using Epic.DataCommon;
using Epic.DataCommon.Responses;
using Epic.DataCommon.Types;
using UnityEngine;

public class FriendsListUI : MonoBehaviour
{
	public GameObject noFriendsBlock;
	public GameObject friendItemPrefab;
	public UIDraggablePanel scrollView;
	public UIGrid  grid;

	public UILabel fbLabel;
	public UILabel fbButtonLabel;
	
	private void Awake()
	{
		// Unsubscribed in OnDestroy, so a destroyed window gets no more notifications.
		FriendsManager.Instance.infoChangedDelegate += this.FriendsInfoChanged;
		CustomNetwork.GetFriendsOnline();
		
		if (CredentialsManager.Instance.IsConnected(LoginInfoKind.Facebook))
		{
			fbLabel.text = Language.Get("Screens:Friends.FBDescription.Invite");
			fbButtonLabel.text = Language.Get("Screens:Friends.FBButton.Invite");
		}
		else
		{
			fbLabel.text = Language.Get("Screens:Friends.FBDescription.Connect");
			fbButtonLabel.text = Language.Get("Screens:Friends.FBButton.Connect");
		}

		RefreshFriends();

		FacebookHelper.Instance.GetFriendsInGameIfNeeded((List<string> friendsInGame, string error) => {
			
			// Nothing is sent when the callback reports an error.
			if (error != null)	// if access was dropped or denied, there is nothing to update
 				return;
			
			CustomNetwork.RequestUpdateFBFriends(friendsInGame);
		});
	}
	
	private void OnDestroy()
	{
		FriendsManager.Instance.infoChangedDelegate -= this.FriendsInfoChanged;
	}

	private void FriendsInfoChanged()
	{
		ShowFriends();
	}

	private void ShowFriends()
	{	
		// Rows are rebuilt from scratch on every change, so the old ones are cleared first.
		AnimationHelper.ClearChildren(grid.transform);

		int itemCount = 0;

		List<RelationResponseData> data = FriendsManager.Instance.GetFriends();
        SortFriends(data);

		foreach (RelationResponseData d in data)
		{
			GameObject friendItem = UIManager.AddUIObjectScaled(this.friendItemPrefab, grid.gameObject);
            // Rows step down 100 units from 150: 150, 50, -50 and so on.
            friendItem.transform.localPosition = new Vector3(0, 150 - 100 * itemCount, 0);

			FriendItem item = friendItem.GetComponent<FriendItem>();
			item.listUI = this;
			item.Set(d);
			// Names get a zero-padded index prefix such as "002.", so names sort in display order.
			item.gameObject.name = string.Format("{0:D3}.{1}", itemCount++, item.gameObject.name);
		}

		// The empty-list notice shows only when no row was made.
		noFriendsBlock.SetActive(itemCount < 1);
	}

    private void SortFriends(List<RelationResponseData> datas)
    {
        datas.Sort(delegate(RelationResponseData d1, RelationResponseData d2)
        {
            // Online friends come first, then larger RelationType values, then user names in
            // order.
            if (d1.Online && !d2.Online)
            {
                return -1;
            }
            else if (d2.Online && !d1.Online)
            {
                return 1;
            }

            if (d1.RelationType != d2.RelationType)
            {
                return d2.RelationType - d1.RelationType;
            }

            return d1.UserName.CompareTo(d2.UserName);
        });
    }

	public void RefreshFriends()
	{
		FriendsManager.Instance.UpdateFriends(180);
	}


	void FBButtonCLicked()
	{
		CredentialsFB creds = (CredentialsFB)CredentialsManager.Instance.GetCredentials (LoginInfoKind.Facebook);
		creds.ShowFriendPickerToInvite (true, 23, FacebookFriendFilter.NonAppUsersOnly);
	}

	public void CloseClick()
	{
		// Deactivated first, since Destroy only takes effect at the end of the frame.
		gameObject.SetActive(false);
		Destroy(gameObject);
	}
}

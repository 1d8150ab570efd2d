/*
 * One row of the friends list. Set fills the name and online status from a relation record.
 * Facebook friends also get a social badge and an avatar request. Avatars arrive through a shared
 * FacebookHelper event, so each row keeps only the picture for its own friend. Once the texture
 * loads, the owning list is asked to refresh.
 */
using UnityEngine;
using System.Collections.Generic;
using Epic.DataCommon.Types;
using Epic.DataCommon.Responses;

public class FriendItem : MonoBehaviour
{	
	public UILabel textLabel;
	public UILabel titleLabel;
	public GameObject socialBlock;
	public UILabel   socialName;
	public UISprite socialIcon;
	public WebTexture avatarIcon;

	[HideInInspector]
	public FriendsListUI listUI;

	private long friendId;
	private RelationResponseData data;

	private void Awake()
	{
		FacebookHelper.Instance.onProfilePictureArrived += OnProfilePictureArrived;
		avatarIcon.onTextureUpdate = OnTextureUpdate;
	}

	private void OnDestroy()
	{
		FacebookHelper.Instance.onProfilePictureArrived -= OnProfilePictureArrived;
	}

	public void Set(RelationResponseData data)
	{
		titleLabel.text = data.UserName;
		
		// Status text is wrapped in NGUI color tags, green for online and red for offline.
		textLabel.text = data.Online 
						 ? "[77bb2d]" + Language.Get("General:General.Online") + "[-]" 
						 : "[f75047]" + Language.Get("General:General.Offline") + "[-]";
		
		this.data = data;
		friendId = data.UserId;
		CheckRelation(data.RelationType);
	}

	private void CheckRelation(byte relation)
	{
		// Only Facebook friends get extra handling; other relation types leave the social block as
		// it is.
		switch (relation)
		{
		case (byte)RelationType.FbFriend:
			bool shouldShowSocial = false;
			// Places the badge just after the title: printed title width times the label's x
			// scale, minus 190.
			socialBlock.transform.localPosition = new Vector3(titleLabel.font.CalculatePrintedSize(titleLabel.text, false, UIFont.SymbolStyle.Colored).x * titleLabel.transform.localScale.x - 190, 22, -1);
			socialIcon.spriteName = "icon_fb";
			string fbID = FriendsManager.Instance.GetFacebookId(friendId);
			FacebookHelper.Instance.RequestProfilePicture(fbID);
			List<FacebookUserInfo> results = FacebookSNS.Instance().QueryFriends("id = " + fbID);
			if (results.Count > 0)
			{
				// Shows the first name and the last-name initial in brackets; if the query finds
				// nobody, the block is hidden.
				socialName.text = "(     " + results[0].firstName + " " + results[0].lastName.Substring(0, 1) + ".)";
				shouldShowSocial = true;
	
			}
			socialBlock.gameObject.SetActive(shouldShowSocial);
			break;
		}
	}

	void ProfileButtonClick()
	{
		UIManager.Instance.ShowProfile(this.friendId);
	}

	void RemoveButtonClick()
	{
		AlertManager.ShowAlertOkCancel(
			Language.Get("Screens:Friends.RemoveFriendConfirm.Title"),
			Language.GetFormatted("Screens:Friends.RemoveFriendConfirm.Message", this.titleLabel.text),
			RemoveFriend
		);

	}

	void RemoveFriend()
	{
		FriendsManager.Instance.ChangeRelation(this.friendId, this.titleLabel.text, RelationType.Removed);
	}

	void MessageButtonClick()
	{
		UIManager.Instance.ShowPrivateMessageWindow(data.UserId, data.UserName);
	}

	private void OnProfilePictureArrived(string userId, string pictureURL)
	{
		// Every row receives each arriving picture, so the Facebook id is compared with this row's
		// friend first.
		if (userId.Equals(FriendsManager.Instance.GetFacebookId(friendId)))
		{
			avatarIcon.UpdateSprite(pictureURL);
		}
	}

	private void OnTextureUpdate()
	{
		listUI.RefreshFriends();
	}
}

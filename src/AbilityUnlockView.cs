/*
 * Shows a popup for one hero ability, either as a locked ability offered for purchase or as an
 * unlocked one with an OK button. SetSpecial must run first: it fills the labels and stores the
 * special and its unlock price, which UnlockAbility and the response handler later read.
 * UnlockAbility asks for confirmation, checks funds and sends the upgrade request.
 * OnUnlockSkillResponse then unsubscribes itself, raises the level and closes the popup through
 * OnOk. While the view exists it marks the Photon connection as required, and OnDestroy clears
 * that flag.
 */
using System; 
using UnityEngine;
using Epic.DataCommon.Types;
using Epic.DataCommon.Helpers;

public class AbilityUnlockView : MonoBehaviour
{
	public UILabel titleLabel;
	
	public GameObject buyBlock;
	public GameObject okBlock;
	
	public UISprite 	abilityIcon;
	public UILabel 		abilityName;
	public UILabel 		abilityDescription;
	public UILabel[] 	abilityParameters;
	public UILabel 		unlockMessage;
	public EmoticonsLabel price;
	
	public ParticleSystem updateParticles;
	
	/// <summary>
	/// Kept from SetSpecial so the unlock request, the response handler and OnOk all work on the
	/// same ability object.
	/// </summary>
	private Special special;
	
	//it is hero ability unlock at all
	private Funds 		unlockPrice;
	
	/// <summary>
	/// buyProposal picks the locked/buy layout; otherwise the unlocked title and the OK block are
	/// shown.
	/// </summary>
	public void SetSpecial(Special special, bool buyProposal)
	{
		// Set here and cleared in OnDestroy; a reconnect is tried only when the peer is not
		// already joined.
		BaseGameManager.current.connectionRequired = true;
		if (PhotonNetwork.connectionStateDetailed != PeerState.Joined)
			BaseGameManager.TryReconnect();
		
		titleLabel.text = buyProposal ? Language.Get("Screens:AbilityPopup.LockedTitle") : Language.Get("Screens:AbilityPopup.UnlockedTitle");
		
		this.special = special;
		abilityIcon.spriteName = special.spriteNamePrefix;
		abilityName.text = special.title;
		abilityDescription.text = special.description;
		
		if (buyProposal) // special level is 0 and we want to hightlight first step for buying higher level
			special.level++; 
		
		// Each "{name}" placeholder is replaced by that parameter's rounded value, read while the
		// level may be raised; e.g. "{damage}" with 12.6 becomes "13".
		var highlightedValue = special.effectFormat;
		foreach (var parameter in special.parameters)
		{
			highlightedValue = highlightedValue.Replace("{" + parameter.name + "}", Mathf.RoundToInt(special[parameter.name]).ToString());
		}
		
		var duration = special.HasParam("duration") ?  Language.GetFormatted("Screens:Ability.Duration.Format", special["duration"]) : Language.Get("Screens:Ability.Duration.Instant");
		
		abilityParameters[0].text = highlightedValue;
		abilityParameters[1].text = duration;
		abilityParameters[2].text = Language.GetFormatted("Screens:Ability.CooldownFormat", special.cooldown);
		// Mana cost always shows one decimal, e.g. 2 becomes "2.0".
		abilityParameters[3].text = string.Format("{0:0.0}", special.ManaCost);
		
		
		buyBlock.SetActive(buyProposal);
		okBlock.SetActive(!buyProposal);
		
		if (buyProposal)
		{
			// Escape abilities show 5 in the unlock-level message, all other types show 20.
			int levelRequired = special.type == Epic.DataCommon.Types.AbilityType.Escape ? 5 : 20;
			
			// unlockPrice is set only on this buy path, and UnlockAbility relies on it.
			unlockPrice = AbilityHelper.GetAbilityUnlockPrice(special.type);
			unlockMessage.text = Language.GetFormatted("Screens:Ability.UnlockLevel", levelRequired);
			price.text = Language.GetFormatted("Screens:Ability.Price.Unlock", unlockPrice.ToPriceStr());
			
			special.level--; //get special level back as buyProposal in this scene is displayed lower level with highlight
		}
    }
	
	/// <summary>
	/// The request is sent only if the player confirms the alert and CheckPrice passes for the
	/// stored unlockPrice.
	/// </summary>
	public void UnlockAbility()
	{
		DelegateButton.ButtonAction action =() =>
		{
			if (AlertManager.CheckPrice(unlockPrice))
			{
				AlertManager.ShowLoadingAlert(null, 30);
				CustomNetwork.UpgradeSkill((byte)special.type);
				// The response reaches OnUnlockSkillResponse through this static event, so the
				// view must unsubscribe before it goes away.
				CustomNetwork.onUpgradeSkillHandler += OnUnlockSkillResponse;
			}
		};
		
		AlertManager.ShowAlertOkCancelLang("Screens:Ability.ConfirmUnlock.Title", "Screens:Ability.ConfirmUnlock.Message",
		new object[]{special.title, unlockPrice.ToPriceStr()}, action, OnClickSound.SoundType.Click);
	}
	
	/// <summary>
	/// Removes itself first so each request is handled once; a non-zero ReturnCode shows the
	/// server's DebugMessage and leaves the level unchanged.
	/// </summary>
	private void OnUnlockSkillResponse(ExitGames.Client.Photon.OperationResponse response)
	{
		CustomNetwork.onUpgradeSkillHandler -= OnUnlockSkillResponse;
		
		Log.i("Received ability unlock: "+response.Parameters.ToStringFull());
		updateParticles.Play();
		
		AlertManager.HideAlert();
		
		if (response.ReturnCode != 0)
		{
			AlertManager.ShowAlert(Language.Get("Errors:UpgradeSkill.Error.Title"), Language.GetFormatted("Errors:UpgradeSkill.Error.Description", response.DebugMessage));
			return;
		}
		
		// On success the level is raised locally and the hero's skill data in AccountState is
		// updated to match.
		special.level++;
		AccountState.UpdateSkillForHero((byte)special.type);
		
		AlertManager.ShowAlertLang("Screens:Ability.Unlocked", OnOk);
	}
	
	/// <summary>
	/// Runs after the success alert: closes the popup and refreshes the lock display for this
	/// ability in the main UI.
	/// </summary>
	private void OnOk()
	{
		PopUpController.ClosePopUp(false);
		UIManager.TheMainUI.RefreshSpecialLock(special.name);
	}
	
	void OnCloseClick()
	{
		PopUpController.ClosePopUp(false);
	}
	
	/// <summary>
	/// Drops the static subscription so a late response cannot call into a destroyed view.
	/// </summary>
	void OnDestroy()
	{
		CustomNetwork.onUpgradeSkillHandler -= OnUnlockSkillResponse;
		BaseGameManager.current.connectionRequired = false;
	}
	
	/// <summary>
	/// Drops any pending response subscription when Photon disconnects.
	/// </summary>
	void OnDisconnectedFromPhoton()
	{
		CustomNetwork.onUpgradeSkillHandler -= OnUnlockSkillResponse;
	}
}

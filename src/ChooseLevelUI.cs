/*
 * Shows a pop-up list of castle floors that the player can pick from or type a number into, then
 * sends the elevator to that floor. Awake subscribes to the castle levels reply, sends the request
 * and shows a loading alert. LevelsInfoLoaded unpacks the reply and hands it to LoadLevels, which
 * builds one row per floor and marks the current one. A click on a row comes back through
 * SelectItem, and typed input goes through OnSubmit. Both paths set changingLevel before closing
 * the pop-up, so OnDestroy can tell a floor change from a plain close.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ExitGames.Client.Photon;

public class ChooseLevelUI : MonoBehaviour
{
	public GameObject levelItems;
	
	public GameObject levelItemPrefab;
	
	public UIInput levelInput;
	
	/// <summary>
	/// Holds the row for the current floor, so SelectItem can clear its highlight when another row
	/// is picked.
	/// </summary>
	private ChooseLevelItem selectedItem = null;
	
	/// <summary>
	/// This stays false until a floor change starts. While it is false, OnDestroy stops the hero's
	/// forced movement.
	/// </summary>
	private bool changingLevel;
	
	private void Awake()
	{
		this.changingLevel = false;
		CustomNetwork.onCastleLevelsInfoHandler += new OperationHandler(this.LevelsInfoLoaded);
		CustomNetwork.RequestCastleLevelsInfo();
		AlertManager.ShowLoadingAlert(null, 30);
	}
	
	private void Start()
	{
		if (EffectsManager.instance != null)
		{
			EffectsManager.instance.PlaySFX("OpenMenuSFX");
		}
	}
	
	private void OnDestroy()
	{
		// Removing a handler that LevelsInfoLoaded has already removed does nothing, so closing
		// before or after the reply arrives is both handled.
		CustomNetwork.onCastleLevelsInfoHandler -= new OperationHandler(this.LevelsInfoLoaded);
		if (!this.changingLevel)
		{
			Hero.Unit.ForcePositionStop();
		}
	}
	
	private void LevelsInfoLoaded(OperationResponse response)
	{
		// The handler runs once: it detaches itself before doing anything else.
		CustomNetwork.onCastleLevelsInfoHandler -= new OperationHandler(this.LevelsInfoLoaded);
		AlertManager.HideAlert();
		// On a nonzero return code the loading alert is still hidden and the list stays empty.
		if (response.ReturnCode != 0)
		{
			return;
		}
		List<CastleLevelInfoResponseData> levels = new List<CastleLevelInfoResponseData>();
		ArrayList mapCastlesInfo = (ArrayList)response.Parameters[195];
		foreach (object mapCastleInfo in mapCastlesInfo)
		{
			CastleLevelInfoResponseData castleLevelInfoResponseData = CastleLevelInfoResponseData.Deserialize(mapCastleInfo);
			levels.Add(castleLevelInfoResponseData);
		}
		this.LoadLevels(levels);
	}
	
	public void LoadLevels(List<CastleLevelInfoResponseData> levels)
	{
		int i = 0;
		foreach (CastleLevelInfoResponseData levelInfo in levels)
		{
			ChooseLevelItem current_levelItem = UIManager.AddUIObjectScaled(this.levelItemPrefab, this.levelItems).GetComponent<ChooseLevelItem>();
			current_levelItem.Set(levelInfo.CastleLevel, levelInfo.Count, levelInfo.FriendCount, PhotonNetwork.room.maxPlayers, levelInfo.CastleLevel == CastleGameManager.CurrentFloor);
			// Rows are stacked downwards 100 units apart, starting at y = 20. Row 0 sits at 20,
			// row 1 at -80 and row 2 at -180.
			current_levelItem.transform.localPosition = new Vector3(0f, 20f - 100f * (float)(i++), -0.1f);
			current_levelItem.chooseUI = this;
			if (levelInfo.CastleLevel == CastleGameManager.CurrentFloor)
			{
				this.selectedItem = current_levelItem;
			}
		}
	}
	
	public void SelectItem(ChooseLevelItem item)
	{
		// Picking the row that is already selected skips the highlight swap, but it still sends
		// the elevator to that floor.
		if (item != this.selectedItem)
		{
			if (this.selectedItem != null)
			{
				this.selectedItem.Selected = false;
			}
			item.Selected = true;
			this.selectedItem = item;
		}
		this.changingLevel = true;
		Elevator.Instance.GoToFloor(item.level);
		PopUpController.ClosePopUp(false);
	}
	
	private void CloseButtonClick()
	{
		PopUpController.ClosePopUp(false);
	}
	
	private void EnterButtonClicked()
	{
		// Focuses the text field, so the player can type a floor number.
		if (!this.levelInput.selected)
		{
			this.levelInput.selected = true;
		}
	}
	
	private void OnSubmit()
	{
		string inputValue = this.levelInput.text;
		// The field is cleared before validation, so it comes back empty whether or not the number
		// is accepted.
		this.levelInput.text = string.Empty;
		int level;
		if (int.TryParse(inputValue, out level))
		{
			// The same-floor check runs before the range check. With current floor 5, typing "5"
			// reports the same-floor error, and typing "0" or "101" reports an invalid floor.
			if (level == CastleGameManager.CurrentFloor)
			{
				AlertManager.ShowAlert(Language.Get("Screens:ChooseLevel.WrongFloor"), string.Format(Language.Get("Screens:ChooseLevel.SameFloorError"), level), new DelegateButton.ButtonAction(this.OkButtonClick), OnClickSound.SoundType.Click);
			}
			else if (level > 100 || level < 1)
			{
				AlertManager.ShowAlert(Language.Get("Screens:ChooseLevel.WrongFloor"), Language.Get("Screens:ChooseLevel.WrongFloorNumberText"), new DelegateButton.ButtonAction(this.OkButtonClick), OnClickSound.SoundType.Click);
			}
			else
			{
				this.changingLevel = true;
				Elevator.Instance.GoToFloor(level);
				PopUpController.ClosePopUp(false);
			}
		}
		else if (inputValue.Length > 0)
		{
			AlertManager.ShowAlert(Language.Get("Screens:ChooseLevel.WrongFloor"), Language.Get("Screens:ChooseLevel.WrongFloorNumberText"), new DelegateButton.ButtonAction(this.OkButtonClick), OnClickSound.SoundType.Click);
		}
	}
	
	private void OkButtonClick()
	{
		AlertManager.HideAlert();
	}
}

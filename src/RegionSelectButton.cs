/*
 * Shows one server region as an option: it labels itself, swaps highlight backgrounds, asks for
 * confirmation in an alert, and on OK hands its region to the menu, while Cancel clears the
 * highlight.
 */
using UnityEngine;

public class RegionSelectButton : MonoBehaviour {
	public RegionSelectMenu menu;
	public ServerSettings.ServerAddressOption server;
	public GameObject background;
	public GameObject backgroundSelected;
	public UILabel regionLabel;
	
	void Start() {
		regionLabel.text = RegionSelectMenu.RegionName(server);
		if(server == ServerSettings.ServerAddressOption.NorthAmerica) {
			GetComponent<UIButton>().isEnabled = false;
		}
		SetSelected(false);
	}
	
	/// <summary>
	/// Clears the highlight each time the button is re-enabled, so an earlier choice does not stay
	/// shown as selected.
	/// </summary>
	void OnEnable() {
		SetSelected(false);
	}
	
	public void SetSelected(bool selected) {
		background.SetActive(!selected);
		backgroundSelected.SetActive(selected);
	}

	void SelectRegion() {
		SetSelected(true);
		// Actions pair with labels by index: ConfirmSelection runs for OK and CancelSelection for
		// Cancel.
		AlertManager.ShowAlert(
			Language.Get("RegionSelect.Confirm.Title"),
			Language.GetFormatted("RegionSelect.Confirm.Message", RegionSelectMenu.RegionName(server)),
			new DelegateButton.ButtonAction[]{ConfirmSelection, CancelSelection},
			new string[]{Language.Get("General.OK"), Language.Get("General.Cancel")},
			OnClickSound.SoundType.Click
		);
	}
	
	void ConfirmSelection() {
		menu.OnRegionSelect(server); 
	}
	
	void CancelSelection() {
		SetSelected(false);
	}
}

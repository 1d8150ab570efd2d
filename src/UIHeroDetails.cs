/*
 * Fills the hero details panel with either a text description or an attributes block. UpdateValues
 * picks a view mode from the hero type, the account's max level, the lock state and availability.
 * It then switches the matching blocks on and fills them.
 */
using Epic.DataCommon.Types;
using UnityEngine;

public class UIHeroDetails : MonoBehaviour
{
	public UILabel titleLabel;
	public UIAttributesBlock attributesBlock;

	public GameObject detailsBlock;
	public UILabel detailsLabel;
	public UIDraggablePanel detailsPanel;
	
	/// <summary>
	/// INVALID occurs only for HeroType.Any and hides all three blocks.
	/// </summary>
	private enum ViewMode
	{
		INVALID,
		DESCRIPTION,
		ATTRIBUTES,
		ATTRIBUTES_NOT_AVAILABLE
	}
	
	public void UpdateValues(HeroType heroType, BaseUnit baseUnit)
	{
		ViewMode viewMode = ViewMode.INVALID;
		if (heroType != HeroType.Any)
		{
			// Attributes show only when MaxCharacterLevel exceeds 1 and the hero is unlocked; e.g.
			// at max level 1 even an unlocked hero gets the description.
			if (AccountState.MaxCharacterLevel > 1 && !AccountState.HeroIsLocked(heroType))
				viewMode = baseUnit != null && heroType.IsAvailable() ? ViewMode.ATTRIBUTES : ViewMode.ATTRIBUTES_NOT_AVAILABLE;
			else
				viewMode = ViewMode.DESCRIPTION;			
		}

		// Both the description mode and the not-available mode use detailsBlock and detailsLabel.
		bool needDescription = (viewMode == ViewMode.DESCRIPTION || ViewMode.ATTRIBUTES_NOT_AVAILABLE == viewMode);

		titleLabel.gameObject.SetActive(ViewMode.INVALID != viewMode);
		detailsBlock.SetActive(viewMode != ViewMode.INVALID && needDescription);
		attributesBlock.gameObject.SetActive(viewMode != ViewMode.INVALID && !needDescription);
		
		switch (viewMode)
		{
			case ViewMode.DESCRIPTION:
				titleLabel.text = Language.Get("MainMenu.Details");
				detailsLabel.text = heroType.Details();
				// Scrolls the draggable panel back to its start after the text changes.
				detailsPanel.ResetPosition();
				break;
			case ViewMode.ATTRIBUTES:
				titleLabel.text = Language.Get("MainMenu.Attributes");
				attributesBlock.Set(heroType, baseUnit);
				break;
			case ViewMode.ATTRIBUTES_NOT_AVAILABLE:
			{
				titleLabel.text = Language.Get("MainMenu.Attributes");
				detailsLabel.text = Language.Get("Attributes.NotAvailable", "Hero");
				detailsPanel.ResetPosition();
				break;
			}
			// Logged as an error, and the panel stays hidden.
			case ViewMode.INVALID:
				Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "Invalid hero details mode.");
				break;
		}
	}
}

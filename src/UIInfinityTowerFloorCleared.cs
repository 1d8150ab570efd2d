/*
 * Fills the floor-cleared popup: it reads the static floor state and asks FinishTowerLevelHelper
 * for the run's gold and score. It lays these out as result items in a reward grid, and from the
 * second floor of a run also in a bonus grid. One button raises currentFloor and hands control
 * back to the tower manager; the other confirms and records the run before the victory screen.
 */
using Epic.DataCommon.Helpers;
using Epic.DataCommon.Types;
using UnityEngine;

public class UIInfinityTowerFloorCleared : MonoBehaviour
{
	public UILabel bonusTipLabel;
	public UIDraggablePanel rewardDragPanel;
	public UIGrid rewardGrid;
	public UIDraggablePanel bonusDragPanel;
	public UIGrid bonusGrid;
	
	public UILabel headerLabel;
	public UILabel descLabel;

	public GameObject resItemPrefab;

	private InfinityTowerGameManager towerManager;
	
	private int score;

	protected virtual void OnEnable()
	{
		InputManager.PopupAllowEscape = false;
	}

	// Use this for initialization
	void Start ()
	{
		if (BaseGameManager.current is InfinityTowerGameManager)
		{
			// Stays null outside the tower manager, and both button handlers use it.
			towerManager = (InfinityTowerGameManager)BaseGameManager.current;
		}

		headerLabel.text = Language.GetFormatted("Screens:InfinityTower.Title.FloorCleared", InfinityTowerGameManager.currentFloor);
		descLabel.text = Language.GetFormatted("Screens:InfinityTower.Cleared.Description", InfinityTowerGameManager.currentFloor - InfinityTowerGameManager.maxFloor);
		Funds rewardFunds;
		const bool ignoreMaxFloor = false;
        FinishTowerLevelHelper.GetReward((short) (InfinityTowerGameManager.maxFloor + 1), InfinityTowerGameManager.currentFloor, out rewardFunds, out score, ignoreMaxFloor);
		// currentFloor minus maxFloor counts the floors cleared in this run; bonus items show only
		// from the second one on.
		if (InfinityTowerGameManager.currentFloor - InfinityTowerGameManager.maxFloor > 1)
		{
			bonusTipLabel.gameObject.SetActive(false);
			AddItemsWithSpritesAndAmounts(true, rewardFunds, score);
		}
		AddItemsWithSpritesAndAmounts(false, rewardFunds, score);
	}

	private ResultItem BaseAddItem(UIDraggablePanel panel, UIGrid items) 
	{
		ResultItem resultItem = NGUITools.AddChild(items.gameObject, resItemPrefab).GetComponent<ResultItem>();
		resultItem.image.MakePixelPerfect();
		resultItem.pContents.draggablePanel = panel;
		return resultItem;
	}

	private ResultItem AddRewardItem()
	{
		return BaseAddItem(rewardDragPanel, rewardGrid);
	}

	private ResultItem AddBonusItem()
	{
		return BaseAddItem(bonusDragPanel, bonusGrid);
	}

	private void AddItemsWithSpritesAndAmounts(bool bonus, params object[] parameters)
	{			
		// Arguments come in pairs of a sprite name and a boxed int amount. Zero amounts are
		// skipped, and any other amount type makes the cast throw.
		for (int i = 0; i < parameters.Length; i += 2) 
		{
			if ((int)parameters[i + 1] == 0)
			{
				continue;
			}

			ResultItem resItem = bonus ? AddBonusItem() : AddRewardItem();
			resItem.image.spriteName = (string)parameters[i];
			resItem.image.MakePixelPerfect();
			resItem.labelBlock.SetActive(true);
			resItem.amount.text = parameters[i + 1].ToString();
		}
		rewardGrid.Reposition();		
		// Centers the grid: with three children and a cellWidth of 100, it moves to x = -100.
		rewardGrid.transform.localPosition = new Vector3(-(rewardGrid.transform.childCount - 1) * rewardGrid.cellWidth / 2.0f, 0.0f, 0.0f);
		bonusGrid.Reposition();
		bonusGrid.transform.localPosition = new Vector3(-(bonusGrid.transform.childCount - 1) * bonusGrid.cellWidth / 2.0f, 0.0f, 0.0f);
	}

	private void AddItemsWithSpritesAndAmounts(bool bonus, Funds rewardFunds, int score) 
	{
		int gold = rewardFunds.Gold;
		if (bonus)
		{
			// floorNumber is the number of floors cleared in this run, and it sets the bonus for
			// both gold and score.
			short floorNumber = (short) ((InfinityTowerGameManager.currentFloor - InfinityTowerGameManager.maxFloor));
			gold = FinishTowerLevelHelper.GetBonus(floorNumber, gold);
			score = FinishTowerLevelHelper.GetBonus(floorNumber, score);
		}
		AddItemsWithSpritesAndAmounts(bonus, "gold", gold, "score", score);
	}

	void OnContinueClick()
	{
		// Raised before OnContinue, which announces and rewards the new floor.
		InfinityTowerGameManager.currentFloor++;
		PopUpController.ClosePopUp(false);
		towerManager.OnContinue();
	}

	void OnGetRewardClick()
	{
		DelegateButton.ButtonAction okButtonAction = () =>
		{
			AlertManager.HideAlert();
			// On confirm, the cleared floor becomes the best floor and the run's looted score
			// becomes the saved score.
			InfinityTowerGameManager.maxFloor = InfinityTowerGameManager.currentFloor;
			InfinityTowerGameManager.score = towerManager.lootedScore;
			BaseGameManager.current.ShowVictory();
		};
		DelegateButton.ButtonAction cancelButtonAction = () =>
		{
			AlertManager.HideAlert();
		};
		AlertManager.ShowAlert(
			Language.Get("Screens:InfinityTower.Cleared.ConfirmReward.Title"),
			Language.GetFormatted("Screens:InfinityTower.Cleared.ConfirmReward.Desc", InfinityTowerGameManager.currentFloor),
			new [] { okButtonAction, cancelButtonAction },
			new[] { Language.Get("General:General.OK"), Language.Get("General:General.Cancel") });
	}
}

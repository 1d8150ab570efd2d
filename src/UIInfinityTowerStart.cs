/*
 * Drives the tower start popup: it finds the newest Tower game event to show whether the event is
 * active and when it ends, along with the best cleared floor, the score and the entry price.
 * Starting checks the price and asks for confirmation when no event is active. It then closes the
 * popup and calls OnHomeStart on the tower manager. The event lookup runs when news loading
 * reports it is done, or later when the news delegate fires.
 */
using Epic.DataCommon.Helpers;
using Epic.DataCommon.Types;
using UnityEngine;

public class UIInfinityTowerStart : MonoBehaviour
{
	public UILabel floorClearedLabel;
	public UILabel scoreLabel;
	public UILabel availableLabel;
	public UILabel startButtonLabel;
	public EmoticonsLabel priceLabel;
	
	private InfinityTowerGameManager towerManager;
	
	private GameEventResponseData eventData;
	
	private Funds enterPrice;
	private bool hasActiveDarkTowerEvent;
	private string eventTime;

	protected virtual void OnEnable()
	{
		InputManager.PopupAllowEscape = false;
	}

	void Awake()
	{
		MessageService.Instance.newsAndEventsDelegate += NewsAndEventsUpdated;
		// The loading alert stays until NewsAndEventsUpdated hides it.
		AlertManager.ShowLoadingAlert((OnLoadingTimeoutDelegate) null, 30);
		// When this returns true, the event list is used right away; otherwise the delegate
		// subscribed above handles it later.
		if (MessageService.Instance.LoadNewsAndEvents(true))
		{
			NewsAndEventsUpdated();
		}
	}

	void OnDestroy()
	{
		MessageService.Instance.newsAndEventsDelegate -= NewsAndEventsUpdated;
	}
	
	void NewsAndEventsUpdated()
	{
		AlertManager.HideAlert();
		GameEventResponseData foundData = null;
		foreach (GameEventResponseData data in MessageService.Instance.Events)
		{
			if (data.GameEventType == GameEventType.Tower)
			{
				// Keeps the Tower event with the latest Created time; if there is none, eventData
				// stays null and the event flag stays false.
				if (foundData == null || data.Created > foundData.Created)
				{
					foundData = data;
				}
			}
		}
		if (foundData != null)
		{
			SetupEventData(foundData);
		}
	}

	private void SetupEventData(GameEventResponseData data)
	{
		eventData = data;
		// Both branches format data.Finished in hours; they differ in one flag, the label text and
		// the event flag.
		if (data.IsActive)
		{
			eventTime = TimeHelper.GetTimeFormatted(data.Finished, TimeIntervals.Hour, true, " ");
			availableLabel.text = Language.GetFormatted("Screens:InfinityTower.Home.Available", eventTime);
			hasActiveDarkTowerEvent = true;
		}
		else
		{
			eventTime = TimeHelper.GetTimeFormatted(data.Finished, TimeIntervals.Hour, false, " ");
			availableLabel.text = Language.GetFormatted("Screens:InfinityTower.Home.NotAvailable", eventTime);
			hasActiveDarkTowerEvent = false;
		}
	}

	void Start ()
	{
		if (BaseGameManager.current is InfinityTowerGameManager)
		{
			towerManager = (InfinityTowerGameManager)BaseGameManager.current;
		}

		// A maxFloor of 0 means no floor has been cleared yet, so the button offers Start instead
		// of Continue.
		if (InfinityTowerGameManager.maxFloor == 0)
		{
			startButtonLabel.text = Language.Get("General:General.Start");
		}
		else
		{
			startButtonLabel.text = Language.Get("General:General.Continue");
		}

		floorClearedLabel.text = Language.GetFormatted("Screens:InfinityTower.Home.FloorCleared", InfinityTowerGameManager.maxFloor);
		scoreLabel.text = " " + InfinityTowerGameManager.score;
		// The entry price depends on the best cleared floor.
		enterPrice = FinishTowerLevelHelper.GetEnterFunds(InfinityTowerGameManager.maxFloor);
		priceLabel.text = Language.GetFormatted("Screens:InfinityTower.Home.ChallengePrice", enterPrice.ToPriceStr(), AccountState.Funds.ToPriceStr());
		EffectsManager.instance.PlaySFX("OpenMenuSFX");
	}

	void OnStartClick()
	{
		// Nothing happens unless CheckPrice accepts the price.
		if (AlertManager.CheckPrice(enterPrice))
		{
			if (hasActiveDarkTowerEvent)
			{
				StartDarkTowert();
			}
			else
			{
				DelegateButton.ButtonAction okButtonAction = () =>
				{
					AlertManager.HideAlert();
					StartDarkTowert();
				};
				DelegateButton.ButtonAction cancelButtonAction = () =>
				{
					AlertManager.HideAlert();
				};
				AlertManager.ShowAlert(
					Language.Get("Screens:NoDarkTowerEvent.Title"),
					Language.GetFormatted("Screens:NoDarkTowerEvent.Description", eventTime),
					new [] { okButtonAction, cancelButtonAction },
					new[] { Language.Get("General:General.OK"), Language.Get("General:General.Cancel") });
			}
		}
	}
	
	void StartDarkTowert()
	{
		PopUpController.ClosePopUp(false);
		towerManager.OnHomeStart();
		// currentFloor is set only when the enter response arrives, so this records the value it
		// held before this request.
		Statistics.AddEntrance(LevelProgressType.Tower, InfinityTowerGameManager.currentFloor, enterPrice);
	}

	void OnLeaveClick()
	{
		DelegateButton.ButtonAction okButtonAction = () =>
		{
			AlertManager.HideAlert();
			SceneLoader.LoadScene("HomeScene", true);
		};
		DelegateButton.ButtonAction cancelButtonAction = () =>
		{
			AlertManager.HideAlert();
		};
		AlertManager.ShowAlert(
			Language.Get("Screens:InfinityTower.Home.Alert.Title"),
			Language.Get("Screens:InfinityTower.Home.Alert.Description"),
			new [] { okButtonAction, cancelButtonAction },
			new[] { Language.Get("General:General.OK"), Language.Get("General:General.Cancel") });
	}
	
	void OnDetailsClick()
	{
		if (eventData == null)
		{
			AlertManager.ShowAlert("Error", "Can't find Tower Event details");
			return;
		}
		PopUpController.ClosePopUp(false);
		var eventDetails = PopUpController.OpenPopUp(Popups.EventDetails).GetComponent<EventDetails>();
		// The details popup is moved up by 0.06 of its anchor, and the start popup is given as its
		// parent.
		eventDetails.gameObject.GetComponent<UIAnchor>().relativeOffset += new Vector2(0f, 0.06f);
		eventDetails.parentPopup = Popups.InfiniteTowerStart;
		eventDetails.Open(new object[] { eventData });
	}
}

/*
 * Drives a promotion button that shows a daily bonus label, a free gift label or a countdown to
 * the soonest-ending promotion. Hero initialization and level-up events call CheckButton, which
 * hides the parent object outside home or castle and otherwise calls UpdatePromotions. While the
 * button is active, CheckPromotions refreshes the manager every 60 seconds and TickTime updates
 * the countdown every second.
 */
using Epic.DataCommon.Helpers;
using UnityEngine;

public class PromotionButton : MonoBehaviour
{
	public UILabel timeLabel;
	public UILabel freeLabel;
	public UILabel bonusLabel;
	
	/// <summary>
	/// End time of the soonest-ending promotion, in Util.Now units. It keeps its old value when no
	/// promotion state is returned.
	/// </summary>
	private int minEndPromoTime;

	void Awake()
	{
		BaseGameManager.onHeroInitialized += OnHeroInitialized;
		DelegateNotificationCenter.DefaultCenter.AddObserver(OnLevelUp, "OnLevelUp");
	}
	
	void OnDestroy()
	{
		BaseGameManager.onHeroInitialized -= OnHeroInitialized;
		DelegateNotificationCenter.DefaultCenter.RemoveObserver("OnLevelUp", OnLevelUp);
	}

	void OnHeroInitialized(BaseUnit heroUnit)
	{
		CheckButton();
	}

	void OnLevelUp(NotificationCenter.Notification notification = null)
	{
		CheckButton();
	}
	
	private void CheckButton()
	{
		if (AccountState.isHomeOrCastle == false)
		{
			transform.parent.gameObject.SetActive(false);
			return;
		}
		
		UpdatePromotions();
		
	}
	
	public void UpdatePromotions()
	{
		UIManager.TheMainUI.UpdatePromotionButton();
		
		// if promotion button is active, start invoke repeat methods
		if (gameObject.activeSelf)
		{
			// Cancelling first keeps repeated calls from stacking duplicate repeating invokes.
			CancelInvoke("CheckPromotions");
			InvokeRepeating("CheckPromotions", 0.0f, 60.0f);
			
			// Daily bonus wins over free gift, which wins over a timed promotion, matching
			// OnClick's order.
			if (AccountState.isDailyBonusAvailable)
			{
				bonusLabel.gameObject.SetActive(true);
				freeLabel.gameObject.SetActive(false);
				timeLabel.gameObject.SetActive(false);
			}
			else if (PromotionManager.IsFreeGiftAvailable())
			{
				freeLabel.gameObject.SetActive(true);
				timeLabel.gameObject.SetActive(false);
				bonusLabel.gameObject.SetActive(false);
			}
			else if (PromotionManager.IsPromotionAvailable())
			{
				PromotionState promotionState = PromotionManager.ActivePromoWithMinEndTime();
				if (promotionState != null)
				{
					minEndPromoTime = promotionState.EndPromotionTime;
				}
				
				timeLabel.gameObject.SetActive(true);
				freeLabel.gameObject.SetActive(false);
				bonusLabel.gameObject.SetActive(false);
				
				CancelInvoke("TickTime");
				InvokeRepeating("TickTime", 0.0f, 1.0f);
			}
		}
		else
		{
			CancelInvoke("CheckPromotions");
			CancelInvoke("TickTime");
			
			freeLabel.gameObject.SetActive(false);
			timeLabel.gameObject.SetActive(false);
		}
	}
	
	// update timer
	private void TickTime()
	{
		int timeInSec = minEndPromoTime - Util.Now;
		// For 3725 seconds left: 3725/3600=1, 62-60=2, 3725%60=5, giving "01:02:05".
		timeLabel.text = string.Format("{0:00}:{1:00}:{2:00}", timeInSec / 3600, (timeInSec / 60) - (timeInSec / 3600 * 60), timeInSec % 60);
		
		if (timeInSec <= 0)
		{
			// Stops every repeat on this component. UpdatePromotions below restarts them if the
			// button is still active.
			CancelInvoke();
			
			PromotionManager.UpdatePromotions();
			
			UpdatePromotions();
		}
	}
	
	// check are any new promotions available
	private void CheckPromotions()
	{
		PromotionManager.UpdatePromotions();
	}
	
	void OnClick()
	{
		if (AccountState.isDailyBonusAvailable)
		{
			PopUpController.OpenPopUp(Popups.DailyBonus);
		}
		else if (PromotionManager.IsPromotionAvailable() || PromotionManager.IsFreeGiftAvailable())
		{
			PopUpController.OpenPopUp(Popups.ActivePromotions);
		}
	}
}

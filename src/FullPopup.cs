/*
 * Base for the over-capacity popups. Start moves the popup under the alert camera, builds its rows
 * through LoadItems and listens for "SoldItem" notifications. Subclasses handle those
 * notifications in SoldItem.
 */
using UnityEngine;

public class FullPopup : MonoBehaviour 
{
	public GameObject scrollView;
	public GameObject invItemPrefab;
	public UILabel itemsConunLabel;

	protected virtual void Start()
	{
		gameObject.transform.parent = AlertManager.GetAlertCamera().transform;
		LoadItems();
		DelegateNotificationCenter.DefaultCenter.AddObserver(this.SoldItem, "SoldItem");
	}

	protected virtual void OnDisable()
	{
		DelegateNotificationCenter.DefaultCenter.RemoveObserver("SoldItem", this.SoldItem);
	}

	public void ClearItems()
	{
		// Removes every row so LoadItems can build them again.
		AnimationHelper.ClearChildren(scrollView.transform);
	}

	public virtual void LoadItems()
	{
	}

	protected virtual void SoldItem(NotificationCenter.Notification notification)
	{
	}
}

/*
 * Inventory tab that, once its checkbox is checked, filters the slot container to its slot type
 * after the next fixed update.
 */
using Epic.DataCommon.Types;
using UnityEngine;

public class InventoryFilterButton : MonoBehaviour 
{

	public SlotContainer container;
	public SlotType type;

	void OnActivate(bool isChecked)
	{
		if (isChecked)
			StartCoroutine(DoFilter());
	}

	System.Collections.IEnumerator DoFilter()
	{
		yield return new WaitForFixedUpdate();
		container.Filter(type);
	}
}

/*
 * Applies its fixed slot type as a filter on the linked container once, in Start.
 */
using UnityEngine;

public class FilterSlot : MonoBehaviour 
{
	public SlotContainer slot;
	public Epic.DataCommon.Types.SlotType slotType;

	void Start () 
	{
		slot.Filter(slotType);
	}
}

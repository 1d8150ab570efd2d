/*
 * Places the bonus crystal coffer at one of several candidate transforms when the scene awakes. If
 * AnimationHelper.CrystalAvailable() returns true, a random slot is picked and its index, name and
 * time are saved to local settings. Otherwise the saved slot is reused. The coffer spawns only if
 * that slot's name still matches the saved name.
 */
using System.Collections.Generic;
using UnityEngine;

public class BonusCrystalController : MonoBehaviour
{
	public GameObject crystalCofferPrafab;
    public List <Transform> cofferPositions;

	private void Awake()
	{
		UpdateCrystalCoffers();
	}

	private void UpdateCrystalCoffers()
	{
		Transform tr = null;
		string crystalName = null;
		if (AnimationHelper.CrystalAvailable())
		{
			int randomPosition = Random.Range(0, cofferPositions.Count);
			tr = cofferPositions[randomPosition];
			crystalName = tr.name;
			AccountState.LocalSettings.BonusCrystalSpawnIndex = randomPosition;
			AccountState.LocalSettings.BonusCrystalSpawnName = crystalName;
			AccountState.LocalSettings.DiamondTime = Epic.DataCommon.Helpers.Util.Now;
		}
		else
		{
			int spawnIndex = AccountState.LocalSettings.BonusCrystalSpawnIndex;
			// An index of -1 means there is no pending crystal, because CrystalCoffer writes -1
			// when broken. The bound check guards a list that now has fewer slots than when the
			// index was saved.
			if (spawnIndex != -1 && spawnIndex < cofferPositions.Count)
			{
				tr = cofferPositions[spawnIndex];
				crystalName = AccountState.LocalSettings.BonusCrystalSpawnName;
			}
		}
		// The name check rejects a saved index that now points at a differently named slot.
		if (tr != null && crystalName != null && tr.name.Equals(crystalName))
		{
			GameObject cofferObj = Instantiate(crystalCofferPrafab, tr.position, tr.rotation) as GameObject;
			cofferObj.transform.parent = tr;
			cofferObj.GetComponent<CrystalCoffer>().diamondSpwanPosition = tr.FindChild("DiamondPosition").position;
		}
	}
}

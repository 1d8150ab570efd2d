/*
 * Spawns a profile icon panel from a prefab 1.3 units above the object, parents it there and hides
 * it. ShowProfileIcon and HideProfileIcon then toggle it and rely on Awake having run first.
 */
using System;
using UnityEngine;

public class ProfileIcon : MonoBehaviour
{
	private void Awake()
	{
		this.profileIconPanel = (GameObject)UnityEngine.Object.Instantiate(this.profileIconPrefab, base.transform.position + new Vector3(0f, 1.3f, 0f), Quaternion.identity);
		this.profileIconPanel.transform.parent = base.gameObject.transform;
		this.HideProfileIcon();
	}

	public void ShowProfileIcon()
	{
		this.profileIconPanel.SetActive(true);
	}

	public void HideProfileIcon()
	{
		this.profileIconPanel.SetActive(false);
	}

	public GameObject profileIconPrefab;

	private GameObject profileIconPanel;
}

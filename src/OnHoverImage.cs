/*
 * Shows the hover image while pressed and hides it on release.
 */
using UnityEngine;

public class OnHoverImage : MonoBehaviour {

	public GameObject hoverImage;
	
	void OnPress(bool pressed) {
		hoverImage.SetActive(pressed);
	}
}

/*
 * Returns to the previous UI screen when this object is clicked.
 */
using UnityEngine;

public class BackButton : MonoBehaviour {
		
	private void OnClick()
	{
		ScreenController.Back();
	}	
}

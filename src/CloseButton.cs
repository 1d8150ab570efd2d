/*
 * Closes the whole screen stack when this object is clicked.
 */
using UnityEngine;

public class CloseButton : MonoBehaviour {
		
	private void OnClick()
	{
		ScreenController.Close();
	}	
}

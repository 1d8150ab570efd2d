/*
 * On click, closes the open pop-up first and then the screen stack.
 */
using UnityEngine;

public class CloseFullInventory : MonoBehaviour
{
	private void OnClick()
	{
		PopUpController.ClosePopUp(false);
		ScreenController.Close();
	}
}

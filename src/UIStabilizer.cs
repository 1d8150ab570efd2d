/*
 * On Awake, raises the UI root's manual height when the screen is taller than 2:3.
 */
using UnityEngine;

public class UIStabilizer : MonoBehaviour 
{
	public UIRoot targetRoot;
	private const float targetedRatio = 0.6666667f;
	
	public void Awake()
	{
		float height = Screen.height;
		float width = Screen.width;
		
		float mH = targetRoot.manualHeight;
		
		// The height is scaled by ratio / 0.6667: a 1024x768 screen has a ratio of 0.75, so a
		// manual height of 640 becomes 720.
		if (height / width > targetedRatio)
		{
			int newHeight = Mathf.RoundToInt(targetRoot.manualHeight * height / width / targetedRatio);
			
			Log.w("Current resolution: " + (height / width).ToString() + " current width: " + width + " ui height: " + mH + " targeted: " + newHeight);
			
			targetRoot.manualHeight = newHeight;
		}
	}
}

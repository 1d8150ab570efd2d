/*
 * Shows the global time-scale mode and cycles to the next one on click.
 */
using UnityEngine;

public class TimeScaleButton : MonoBehaviour
{
	public UILabel textLabel;

	private void Awake()
	{
		textLabel.text = "Time " + TimeScaleManager.Mode;
	}
	
    private void OnClick()
    {
		// Wraps past the last enum value, e.g. with 3 modes, mode 2 becomes 0.
		TimeScaleManager.Mode = (TimeScaleManager.TimeMode)(((int)TimeScaleManager.Mode + 1) % System.Enum.GetNames (typeof(TimeScaleManager.TimeMode)).Length);
		textLabel.text = "Time " + TimeScaleManager.Mode;
    }

    
}

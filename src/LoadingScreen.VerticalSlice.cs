/*
 * Shows and hides the loading objects as one Visible flag. Showing picks a random hint key from 0
 * to hintsCount - 1 and starts the spinner; hiding stops it.
 */
using UnityEngine;

public partial class LoadingScreen
{
    bool Visible 
    {
        get { return loadingObjects.activeSelf; }
        set
        {
            // Repeating the same value returns early, so no new hint is picked and the animation
            // is not restarted.
            if (loadingObjects.activeSelf == value)
            {
                return;
            }

            loadingObjects.SetActive(value);

            if (value)
            {
                hintLabel.text = Language.Get(HintKeyPrefix + Random.Range(0, hintsCount));
				loadingAnimation.StartAnimation();
            }
            else
            {
	            loadingAnimation.StopAnimation();
            }
        }
    }
}

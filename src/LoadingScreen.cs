/*
 * Default loading view for SceneLoader. Show and Hide act only when visibility changes, and Hide
 * notifies SceneLoader.OnViewHide.
 */
using UnityEngine;

public partial class LoadingScreen : MonoBehaviour, ISceneLoaderView
{
	/// <summary>
	/// Static, so hint keys are counted once and shared by every instance.
	/// </summary>
	private static int hintsCount = 0;
    
    const string HintKeyPrefix = "LoadingScene.Hint.";
    
    public GameObject loadingObjects;
	public LoadingAnimator loadingAnimation;
	public UILabel hintLabel;
	public LogoController logoController;
    
    void Start()
    {
        Init();
    }

    private void Init()
    {
        // Counts consecutive keys from "LoadingScene.Hint.0" until one is missing; if none exist
        // the count stays 0 and the scan runs again on the next Init.
        if (hintsCount == 0)
        {
            hintsCount = 0;

            while (Language.Has(HintKeyPrefix + hintsCount))
            {
                hintsCount++;
            }
        }
    }

    public void Show()
    {
	    if (Visible)
	    {
		    return;
	    }
        Visible = true;
    }

    public void Hide()
    {
	    if (!Visible)
	    {
		    return;
	    }
        Visible = false;
        SceneLoader.OnViewHide();
    }
}

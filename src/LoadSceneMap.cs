/*
 * On click, asks the assigned level flag to load its scene, if set.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class LoadSceneMap : MonoBehaviour 
{
    public LevelFlag levelFlag;

    void OnClick()
    {
        if (levelFlag != null)
        {
            levelFlag.LoadScene();
        }
    }
}

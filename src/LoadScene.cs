/*
 * On click, loads the named scene and unpauses time; the two arena scenes first get a fresh random
 * room id.
 */
using UnityEngine;

public class LoadScene : MonoBehaviour
{
    public string sceneName;

    void OnClick()
    {
		if (sceneName.Equals("SyncArena"))
			DragonArenaGameManager.dragonRoomId = System.Guid.NewGuid().ToString();
		if (sceneName.Equals("BrokenCastle"))
			NazgulArenaGameManager.nazgulRoomId = System.Guid.NewGuid().ToString();
        SceneLoader.LoadScene(sceneName, true);
        TimeScaleManager.Pause(false);
    }
}

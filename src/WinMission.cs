/*
 * Button that calls CheatWinMission on the current game manager. On Start, when a manager exists,
 * the button stays active only in single player or dungeon modes outside the tutorial.
 */
using UnityEngine;

public class WinMission : MonoBehaviour
{
    void Start()
    {
        if (BaseGameManager.current != null)
        {
            gameObject.SetActive((AccountState.isSinglePlayer || AccountState.isDungeon) && !AccountState.isTutorial);
        }
    }

    void OnClick()
    {
        if (BaseGameManager.current != null)
        {
            BaseGameManager.current.CheatWinMission();
        }
    }
}

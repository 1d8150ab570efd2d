/*
 * When the hero enters, outside bot mode and with no floor change in progress, waits 0.75 s, then
 * snaps the hero onto the elevator and opens the floor picker; leaving earlier cancels this, and a
 * castle-off account gets an alert instead.
 */
using UnityEngine;
using System.Collections;

public class ElevatorTrigger : MonoBehaviour {

    public GameObject chooseLevelUIPrefab;

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject == Hero.instance.gameObject && !CastleGameManager.changingLevel && !BotController.isBotMode)
        {
            if (AccountState.IsCastleOff)
            {
                AlertManager.ShowAlertLang("Errors:CastleOffFeature");
                return;
            }
            StartCoroutine("StartElevator");
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject == Hero.instance.gameObject)
        {
            // Stopping by name works because StartElevator was started by name.
            StopCoroutine("StartElevator");
        }
    }

    private IEnumerator StartElevator()
    {
        yield return new WaitForSeconds(.75f);

        Hero.Unit.ForcePosition(Elevator.Instance.elevatorPosition);
        PopUpController.OpenPopUp(Popups.ChooseLevel, false);
    }
}

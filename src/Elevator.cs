/*
 * Animates the elevator between castle floors. GoToFloor hides the other units and, if an elevator
 * quest is accepted, completes it with the server first. MoveLift then rides the hero and the
 * cabin out of view and fades to black before CastleGameManager loads the new floor. LiftCallback
 * places both on the opposite side, and ReturnLift rides them back into place before restoring
 * movement and the HUD. liftDist and startPos are shared across these steps, so only one trip can
 * run at a time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Epic.Data.Common.QuestModel;
using Epic.DataCommon.Types;
using LongOperationResponse = ExitGames.Client.Photon.OperationResponse;

public class Elevator : MonoBehaviour
{
    private const float liftTime = 1.4f;
    private const float fadeTime = 1f;

    public Transform elevatorPosition;

    /// <summary>
    /// Set by each Awake, so the last elevator to wake is the one ElevatorTrigger uses.
    /// </summary>
    private static Elevator instance;

    private float liftDist;
    private Vector3 startPos;

    private SoundEffects soundEffects;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        soundEffects = GetComponent<SoundEffects>();
    }

    public static Elevator Instance
    {
        get
        { 
            return instance;
        }
    }

    public void GoToFloor(int floor)
    {
        if (floor == CastleGameManager.CurrentFloor)
        {
            return;
        }

        foreach (BaseUnit unit in BaseUnit.all)
        {
            if (!Hero.Is(unit))
            {
                unit.gameObject.SetActive(false);
            }
        }

        // Runs after the quest completion response, or straight away with null when no quest
        // applies.
        OperationHandler handler = delegate(LongOperationResponse response)
        {
            AlertManager.HideAlert();
           
            // Going up gives +3.8 and going down gives -3.8; for example, moving from floor 1 to
            // floor 3 gives 3.8.
            liftDist = floor > CastleGameManager.CurrentFloor ? 3.8f : -3.8f; 
            StartCoroutine("MoveLift", floor);
        };

        //Complete elevator quest
        IEnumerable<ElevatorQuestModel> elevQuests = AccountState.FindQuestsOfType<ElevatorQuestModel>(QuestType.Elevator);
        // Only the first accepted elevator quest is completed, and the trip waits for its
        // response.
        foreach (ElevatorQuestModel eq in elevQuests)
        {
            if (eq.IsAccepted)
            {
                Logger.WriteInfo(LevelType.ACTION, LogOperation.REQUEST, "Complete local quest {0}.", eq.Type);
                LocalQuestsBase.Complete(eq.LocalId, handler);
                return;
            }
        }
        handler(null);
    }

    private IEnumerator MoveLift(int floor)
    {
        NetworkHero.Get.networkPaused = true;

        Hero.instance.unit.ForcePositionStop();
        Hero.instance.unit.ForcePosition(elevatorPosition);

        yield return new WaitForSeconds(0.5f);

        if (soundEffects != null)
        {
            soundEffects.PlaySFX("LiftSFX");
        }

        Camera.main.GetComponent<CameraFollowTargets>().SetTarget(elevatorPosition, true);

        Hero.Unit.navMeshAgent.Stop();
        Hero.Unit.navMeshAgent.enabled = false;
        UIManager.Instance.HideHud();
        startPos = Hero.instance.gameObject.transform.position;

        // Hero and cabin move together by liftDist over 1.4 s. The fade starts 0.9 s in, so the
        // screen is black 0.5 + 0.9 + 1 = 2.4 s after the coroutine starts.
        iTween.MoveTo(Hero.instance.gameObject, iTween.Hash("y", startPos.y + liftDist, "easetype", iTween.EaseType.easeInCubic, "time", liftTime));
        iTween.MoveTo(gameObject, iTween.Hash("y", liftDist, "easetype", iTween.EaseType.easeInCubic, "time", liftTime));
        yield return new WaitForSeconds(liftTime - 0.5f);
        iTween.CameraFadeTo(1, fadeTime);
        yield return new WaitForSeconds(fadeTime);

        // The floor load starts only once the screen is black, and the loading alert covers the
        // wait until LiftCallback runs.
        CastleGameManager.GoToFloor(floor, LiftCallback);
        AlertManager.ShowLoadingAlert(null);
    }

    void LiftCallback()
    {
        AlertManager.HideAlert();

        Hero.Unit.navMeshAgent.enabled = false;
        // The hero goes to the mirror side: going up from y 0 places it at -3.8, so ReturnLift
        // raises it back to 0 and it appears to arrive from below.
        Hero.Unit.transform.position = new Vector3(startPos.x, startPos.y - liftDist, startPos.z);
        Hero.Unit.ForceCurrentPosition();

        StartCoroutine("ReturnLift");
        UIManager.Instance.ShowNotification(Language.Get("General:General.Level") + " " + CastleGameManager.CurrentFloor, 2.5f, 1f);

    }

    IEnumerator ReturnLift()
    {
        // The cabin likewise starts at -liftDist so it rides to 0 alongside the hero.
        transform.position = new Vector3(0, -liftDist, 0);

        if (soundEffects != null)
        {
            soundEffects.PlaySFX("LiftSFX");
        }
        iTween.CameraFadeTo(0, fadeTime);
        yield return new WaitForSeconds(0.5f);

        iTween.MoveTo(gameObject, iTween.Hash("y", 0f, "easetype", iTween.EaseType.easeOutCubic, "time", liftTime));
        iTween.MoveTo(Hero.instance.gameObject, iTween.Hash("y", startPos.y, "easetype", iTween.EaseType.easeOutCubic, "time", liftTime));
        yield return new WaitForSeconds(liftTime);

        Camera.main.GetComponent<CameraFollowTargets>().SetTarget(Hero.instance.transform, true);

        Hero.Unit.navMeshAgent.enabled = true;
        Hero.Unit.ForcePositionStop();
        UIManager.Instance.ShowHud();
        // Clearing this flag lets ElevatorTrigger react again.
        CastleGameManager.changingLevel = false;
    }
}

using UnityEngine;

/// <summary>
/// A mission that must be won in time: when the scene's time runs out, the timeout effect kills the
/// hero (the fight result then offers a revive, FightResultInfo.Mode.TimeoutRevive), and a revive
/// gives ReviveTime more seconds.
/// </summary>
public class TimedMission : MonoBehaviour
{
    public const float ReviveTime = 30f;

    public static TimedMission instance;

    /// <summary>
    /// The seconds that the mission gives.
    /// </summary>
    public float missionTime;

    public TimeoutEffect timeoutEffect;

    private float timeLeft;

    private void Awake()
    {
        instance = this;
        timeLeft = missionTime;
    }

    private void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    private void Update()
    {
        if (timeLeft <= 0)
        {
            return;
        }
        timeLeft -= Time.deltaTime;
        if (timeLeft <= 0)
        {
            timeoutEffect.StartEffect();
        }
    }

    public void Revive()
    {
        timeoutEffect.EndEffect();
        timeLeft = ReviveTime;
    }
}

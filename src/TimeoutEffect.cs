/*
 * Plays a shrinking UI animation and, when the animation finishes while its object still exists,
 * sends the hero's state machine an OnDeath event. StartEffect creates the object and EndEffect
 * destroys it, and the null check skips the event once the object is gone.
 */
using UnityEngine;

public class TimeoutEffect : MonoBehaviour
{
    public GameObject effectPrefab;
    private GameObject effectObject = null;
    private float effectTime = 1f;

    public void StartEffect()
    {
        effectObject = UIManager.AddUIObjectScaled(effectPrefab, UIManager.TheMainUI.gameObject);
        Transform transform = effectObject.transform;
        var localPos = transform.localPosition;
        transform.localPosition = new Vector3(localPos.x, localPos.y, -3.0f);
        // Starts at 3000 scale and shrinks to 30 over effectTime, which is 1 second.
        transform.localScale = new Vector3(3000f, 3000f, 1f);
        iTween.ScaleTo(effectObject, iTween.Hash(
            "scale", new Vector3(30f, 30f, 1f), "time", effectTime, 
            "oncompletetarget", gameObject, "oncomplete", "FinishEffect"));
    }

    public void EndEffect()
    {
        Destroy(effectObject);
    }

    private void FinishEffect()
    {
        if (effectObject == null)
        {
            return;
        }

        FiniteStateMachineList.StateMachine fsm = Hero.Unit.stateMachine;
        // The event is pushed only when none is already queued, so repeated completions don't
        // stack deaths.
        if (!fsm.HasEvent("OnDeath"))
        {
            fsm.ClearEvent("OnDeath");
            fsm.PushEvent("OnDeath");
        }
    }
}

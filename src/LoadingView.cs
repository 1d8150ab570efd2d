/*
 * Loading alert that fades in its background, reveals the content after 0.5 s of real time and
 * starts the spinner. When timeout is positive, it hides the alert after that many seconds,
 * extended by any time spent paused. On timeout it calls the one-shot static TimeoutDelegate, or
 * disconnects Photon when none is set. Coroutines are started by name so that SetTimeout and
 * OnDestroy can stop them by name.
 */
using UnityEngine;
using System.Collections;

public class LoadingView : MonoBehaviour
{
    public UILabel header;
    public UILabel text;
    public GameObject content;
    public GameObject background;
    public LoadingAnimator loadingAnimation;

    /// <summary>
    /// Таймаут при подгрузке (положительное значение - в секундах, 0 или отрицательное - бесконечный)
    /// </summary>
    public int timeout;

    private float timeInSleep;
    private float sleepStartTime;

    public static OnLoadingTimeoutDelegate TimeoutDelegate;

    #region LoadingView interface

    void Start()
    {
        iTween.FadeTo(background, iTween.Hash("alpha", 1.0f,
                                              "time", 0.5f));
        // Started by name because only string-started coroutines can be stopped with
        // StopCoroutine(string).
        StartCoroutine("ShowLoadingAlertContent", 0.5f);

        if (timeout > 0)
        {
            StartCoroutine("HideLoadingAlertAfter", timeout);
        }

        loadingAnimation.StartAnimation();
    }

    void OnDestroy()
    {
        StopCoroutine("ShowLoadingAlertContent");
        StopCoroutine("HideLoadingAlertAfter");
    }

    /// <summary>
    /// Restarts the countdown from zero with the new value; zero or a negative value leaves no
    /// countdown running.
    /// </summary>
    public void SetTimeout(int timeout)
    {
        this.timeout = timeout;

        StopCoroutine("HideLoadingAlertAfter");
        if (timeout > 0)
        {
            StartCoroutine("HideLoadingAlertAfter", timeout);
        }
    }

    public IEnumerator ShowLoadingAlertContent(float delay)
    {
        // Uses unscaled real time, so the reveal also happens while Time.timeScale is 0.
        double skipTime = Time.realtimeSinceStartup + delay;
        while (Time.realtimeSinceStartup < skipTime)
        {
            yield return null;
        }

        content.SetActive(true);
    }

    private IEnumerator HideLoadingAlertAfter(float delay)
    {
        // Reset on every start, so pauses before a SetTimeout restart do not count.
        timeInSleep = 0;
        double startTime = Time.realtimeSinceStartup;
        // The limit grows while waiting: with timeout 10 and a 30 s pause recorded by
        // OnApplicationPause, the loop exits once 40 s have passed since startTime.
        while (Time.realtimeSinceStartup - startTime < delay + timeInSleep)
        {
            yield return null;
        }

        AlertManager.HideAlert();
        if (TimeoutDelegate != null)
        {
            TimeoutDelegate();
            // Cleared after one use, so the next timeout disconnects Photon unless a new delegate
            // is assigned.
            TimeoutDelegate = null;
        }
        else
        {
            PhotonNetwork.Disconnect();
        }
    }

    void OnApplicationPause(bool sleep)
    {
        if (sleep)
        {
            sleepStartTime = Time.realtimeSinceStartup;
        }
        else
        {
            // Adds the length of each pause, from sleep start to resume, to the timeout extension.
            float sleepEndTime = Time.realtimeSinceStartup;
            timeInSleep += sleepEndTime - sleepStartTime;
        }
    }

    #endregion
}

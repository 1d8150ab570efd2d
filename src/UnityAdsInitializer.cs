/*
 * Wraps rewarded video playback and a separate server-side reward claim behind static calls. The
 * first instance to awake becomes the active one and initializes the ad SDK when the platform
 * supports it; later instances do not replace it. Show stores a one-shot close callback and plays
 * the zone's ad, reporting false at once when no instance is active or no ad is ready; the SDK
 * result later resolves the callback with true only for a finished view. RequstTransaction asks
 * the server for the reward with its own one-shot callback and grants items only when the
 * transaction id differs from the one last saved in PlayerPrefs.
 */
using static CustomNetwork.Operations;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Advertisements;
using Obravel.ClientServerAPI.Utils;
using Obravel.ClientServerAPI.Operations.CustomOperations;
using Common.Operations;
using Common.Operations.RequestAndResponse;
using Common;
using System.Collections.Generic;

public class UnityAdsInitializer : MonoBehaviour
{
    private const string appId = "YOUR_UNITY_ADS_GAME_ID";

    const string DEFAULT_ZONE_NAME = "rewardedVideoZone";

    private static UnityAdsInitializer _active;

    private Action<bool> _onClose;
    /// <summary>
    /// Static, unlike _onClose, so the transaction flow works without an active instance; both
    /// callbacks are cleared after firing so each caller hears back at most once.
    /// </summary>
    private static Action<bool> _onCompete;

    void Awake()
    {
        if (_active == null)
        {
            _active = this;
            if (Advertisement.isSupported)
            {
                Advertisement.Initialize(appId, false);
            }
            else
            {
                Log.w("Unity Ads: Platform not supported");
            }
        }
    }

    /// <summary>
    /// Shows the incentivized ad (which rewards the user on completion).
    /// </summary>
    /// <param name="zone">The zone to show the ad in.</param>
    public static void Show(Action<bool> onClose, string zone = DEFAULT_ZONE_NAME)
    {
        if (_active == null)
        {
            if (onClose != null)
            {
                onClose(false);
            }
        }
        else
        {
            // A second Show before the first ad resolves overwrites the pending callback, so the
            // earlier caller is never called back.
            _active._onClose = onClose;
            _active.ShowAd(zone);
        }
    }

    public static bool IsReady(string zone = DEFAULT_ZONE_NAME)
    {
        if (_active == null)
        {
            Log.i("UnityAdsInitializer not activated");
            return false;
        }
        return Advertisement.isReady(zone);
    }

    /// <summary>
    /// Shows the incentivized ad (which rewards the user on completion).
    /// </summary>
    /// <param name="zone">The zone to show the ad in.</param>
    public void ShowAd(string zone = DEFAULT_ZONE_NAME)
    {
        // An empty zone is passed to the SDK as null rather than as an empty name.
        if (string.Equals(zone, string.Empty))
        {
            zone = null;
        }

        if (Advertisement.isReady(zone))
        {
            ShowOptions options = new ShowOptions();
            options.resultCallback = AdCallbackhandler;
            // Tags the ad view with the signed-in account's id.
            options.gamerSid = AccountState.UserInfo.Id.ToString();
            Advertisement.Show(zone, options);
        }
        else
        {
            Close(false);
        }
    }

    private void Close(bool complete)
    {
        if (_onClose != null)
        {
            _onClose.Invoke(complete);
            _onClose = null;
        }
    }

    private void AdCallbackhandler(ShowResult result)
    {
        // Only Finished counts as complete; Skipped and Failed both close with false.
        switch (result)
        {
            case ShowResult.Finished:
                Log.i("Ad Finished. Rewarding player...");
                Close(true);
                break;
            case ShowResult.Skipped:
                Log.i("Ad skipped. Son, I am dissapointed in you");
                Close(false);
                break;
            case ShowResult.Failed:
                Log.i("I swear this has never happened to me before");
                Close(false);
                break;
        }
    }

    // Ad won't play if the application focus changes, so pause timescale until focus returns
    //  (useful if the app calls something like PlayerPrefs.Save; some platforms may call that automatically)
    private IEnumerator WaitForAd()
    {
        float currentTimeScale = Time.timeScale;
        Time.timeScale = 0f;

        yield return null;

        while (Advertisement.isShowing)
        {
            yield return null;
        }

        Time.timeScale = currentTimeScale;
        // Completion is reported as true here however the ad ended, after the saved time scale is
        // restored.
        Close(true);
    }

    private static string LastTransactionId
    {
        // Before any claim the stored id is the literal "Empty", so the first real transaction id
        // differs from it and is accepted.
        get { return PlayerPrefs.GetString("LastTransactionId", "Empty"); }
        set { PlayerPrefs.SetString("LastTransactionId", value); }
    }

    public static void RequstTransaction(Action<bool> onComplete)
    {
        _onCompete = onComplete;
        FyberTransactionOp.SendRequest(
                OnCompleteFyber, new FyberTransactionRequest(),
                OnFailFyber);
    }

    private static void OnFailFyber(short returnCode)
    {
        Log.i("[UnityAdsInitializer] OnFailFyber returnCode {0} by LastRequest {1}", (CustomErrorCode)returnCode, LastTransactionId);
        OnComplete(false);
    }

    private static void OnCompleteFyber(FyberTransactionResponce response)
    {
        Log.i("[UnityAdsInitializer] OnCompleteFyber  by LastRequest  {0} {1}", response.TransactionId, LastTransactionId);
        AlertManager.HideAlert();

        // For example, with "A" stored, a reply carrying "A" completes with false and grants
        // nothing, while "B" is saved first and then its items are granted, so replaying "B"
        // cannot grant them twice.
        if (LastTransactionId != response.TransactionId)
        {
            LastTransactionId = response.TransactionId;

            if (response.Items != null && response.Items.Count > 0)
            {
                List<InvGameItem> items = ItemResponseData.DeserializeToGameItems(response.Items);
                // Only the first item's base id is written to the money log.
                Logger.WriteInfo(LevelType.MONEY, LogOperation.RESPONSE, "UnityAds reward itemId {0}. transactionId {1}", items[0].baseItemID, response.TransactionId);

                AccountState.AddGeneratedItems(items);
                AlertManager.ShowItemsAlert(items, null, Language.Get("Screens:FreeCrystal.Title"), Language.Get("Screens:Alert.VideoRewardMessage"), Language.Get("Screens:Alert.Gift.Success.Message"), OnClickSound.SoundType.Crystal);
            }
            OnComplete(true);

        }
        else
        {
            OnComplete(false);
        }
    }

    private static void OnComplete(bool b)
    {
        if (_onCompete != null)
        {
            _onCompete.Invoke(b);
            _onCompete = null;
        }
    }
}

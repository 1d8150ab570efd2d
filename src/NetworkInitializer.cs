/*
 * Starts the network services once, and then decides through repeated Update calls when startup is
 * complete. Init kicks off credentials, Facebook, IAP and push setup, and registers the push
 * callbacks. Each service reports through its own flag. Update sets Initialized when all four
 * flags are true or after 10 seconds of real time, whichever comes first.
 */
using UnityEngine;
using Epic.DataCommon.Types;

public class NetworkInitializer
{
	public static string NotificationsKey = "notificationsOn";

	private static bool initialized = false;
	private static float initTimeStart;
	private static bool deviceTokenReceived = false;
	private static string androidPushId = string.Empty;
	public static string AndroidPushId { get { return NetworkInitializer.androidPushId; } }
	private static bool iapInited = false;

	public static bool Initialized { get { return NetworkInitializer.initialized; } }

	public static void UpdateIAP(bool success)
	{
		// A false value keeps Update waiting until the timeout.
		iapInited = success;
	}

	public static void Init()
	{
		var PUBLIC_KEY = "YOUR_IAP_PUBLIC_KEY";
		IAP.init(PUBLIC_KEY);

		Log.i("NetworkInitializer Init");

		// Starts the clock for Update's 10 second timeout, so Init must run before Update is
		// polled.
		initTimeStart = Time.realtimeSinceStartup;

		CredentialsManager.Initialize();
		FacebookHelper.Initialize();

		Log.i("UNITY_ANDROID USE_PUSH_NOTIFICATIONS");
		// A failed push registration also sets the token flag, so it does not hold up startup.
		GoogleCloudMessagingManager.registrationFailedEvent += failed =>
		{
			Log.i("registration failed: " + failed);
			androidPushId = string.Empty;
			deviceTokenReceived = true;
		};
		GoogleCloudMessagingManager.registrationSucceededEvent += regId =>
		{
			Log.i("registration success: " + regId);
			androidPushId = regId;
			GoogleCloudMessaging.registerDeviceWithPushIO(androidPushId, "YOUR_PUSH_API_KEY", null,
			                                              (didSucceed, error) =>
			                                              {
															if (didSucceed)
											                    Log.i("Push.io registration successful"); 
											                else 
											                    Log.i("Push.io registration failed: " + error); 
															// The token counts as received only after this
															// second registration reports back, whatever its
															// result.
															deviceTokenReceived = true;
											              });
		};
		// Notifications default to on. When the stored setting is off, the device is unregistered
		// and the token flag is set at once.
		if (Keys.GetBool(NotificationsKey, true))
			GoogleCloudMessaging.register("YOUR_GCM_SENDER_ID");
		else
		{
			GoogleCloudMessaging.unRegister();
			deviceTokenReceived = true;
		}

		Autobanning.LoadBannedWords();
		Autobanning.LoadProhibitedIDs();
		Log.w("Autobanning loaded");
	}

	public static void Update()
	{
		if (initialized)
			return;


		if (Time.realtimeSinceStartup - initTimeStart > 10f)
		{
			Log.w(string.Format("Breaking SocialInitializer initialization by timeout!" + 
				"Initialized list: connectSession={0}, FacebookHelper={1}, devicetoken={2}, iapInited={3}",
				CredentialsManager.Initialized, FacebookHelper.Initialized, deviceTokenReceived, iapInited));
			// After the timeout, startup is marked complete even if services are still pending;
			// the log shows which flags were set.
			initialized = true;
		}
		else
		{  
			if (!CredentialsManager.Initialized)
				return;
			if (!FacebookHelper.Initialized)
				return;
			if (!deviceTokenReceived)
				return;
			if (!iapInited)
				return;
			
			Log.i("SocialInitializer initialized!");
			initialized = true;
		}
	}
}

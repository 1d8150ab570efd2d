/*
 * Rebuilds local notifications when the app pauses. It cancels all pending ones and, for accounts
 * older than the start period, schedules one for each regular offline bonus model.
 */
using Epic.DataCommon.Helpers;
using Epic.DataCommon.Models.OffLine;

public class LocalNotificationsRunner
{
	/// <summary>
	/// Seven days in seconds, 604800.
	/// </summary>
	static int startSchedulePeriod = 7 * 24 * 60 * 60 /* sec */;
	
	static void RewriteLocalNotifications()
	{
		var offLinesInfo = new RegularOffLineBonus();
		for (int offLineNumber = 0; offLineNumber < offLinesInfo.OffLineModels.Length; offLineNumber++)
		{
			var currentOffLine = offLinesInfo.OffLineModels[offLineNumber];
			// Model index 0 uses the text key PNS:Regular1.Text and fires after that model's
			// IntervalSeconds.
			ELANManager.SendNotification(Language.Get("GameTitle"), 
			                             Language.Get("PNS:Regular" + (offLineNumber+1) + ".Text"), 
			                             currentOffLine.IntervalSeconds);
		}
	}
	
	public static void ApplicationPaused(bool paused)
	{
		// Cancelling first means a resume (paused false) leaves no notifications pending, and
		// repeated pauses never duplicate them.
		ELANManager.CancelAllNotifications();
		
		// Если только фришёл пользователь - не надо его баловать и нотификации отправлять.
		if (paused && AccountState.FirstActivityTime + startSchedulePeriod < Util.Now)
		{
  			RewriteLocalNotifications ();
		}
	}
}

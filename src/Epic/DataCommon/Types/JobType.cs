/*
 * Short kinds of background task, each with an explicit value from 0 to 13, so reordering members
 * never changes a stored number.
 */
namespace Epic.DataCommon.Types
{
	public enum JobType : short
	{
		CleanTask = 0,
		GameEventRewardAndCleanTask = 1,
		GameEventTask = 2,
		GameEventToArchiveTask = 3,
		NotificationTaskSendTask = 4,
		OffLineTask = 5,
		PnsTask = 6,
		RatingSyncTask = 7,
		RatingTask = 8,
		UpdateLocalizationTask = 9,
		UserInfoSyncTask = 10,
		UserResetTask = 11,
		CleanExpiredTokensTask = 12,
		NotificationTaskExpireAndCloseTask = 13
	}
}

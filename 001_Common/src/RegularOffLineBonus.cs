using Epic.DataCommon.Types;

/// <summary>
/// The regular offline bonuses: the reminders that call a player back after a day, three days and a
/// week away (PushNotificationType.Regular1 to Regular3), in that order.
/// </summary>
public class RegularOffLineBonus
{
    public class OffLineModel
    {
        public PushNotificationType NotificationType;
        public long IntervalSeconds;
    }

    private const long Day = 24 * 60 * 60;

    public readonly OffLineModel[] OffLineModels =
    {
        new OffLineModel { NotificationType = PushNotificationType.Regular1, IntervalSeconds = Day },
        new OffLineModel { NotificationType = PushNotificationType.Regular2, IntervalSeconds = 3 * Day },
        new OffLineModel { NotificationType = PushNotificationType.Regular3, IntervalSeconds = 7 * Day }
    };
}

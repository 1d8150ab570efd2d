using Epic.DataCommon.Types;

namespace Epic.DataCommon.Models.OffLine
{
    /// <summary>
    /// The regular offline bonuses: the reminders that call a player back after a day, three days and
    /// a week away (PushNotificationType.Regular1 to Regular3), in that order, and what each gives.
    /// </summary>
    public class RegularOffLineBonus
    {
        public class OffLineModel
        {
            public PushNotificationType NotificationType;
            public long IntervalSeconds;
            public Funds Funds;
        }

        private const long Day = 24 * 60 * 60;

        public readonly OffLineModel[] OffLineModels =
        {
            new OffLineModel { NotificationType = PushNotificationType.Regular1, IntervalSeconds = Day, Funds = new Funds(500) },
            new OffLineModel { NotificationType = PushNotificationType.Regular2, IntervalSeconds = 3 * Day, Funds = new Funds(1000) },
            new OffLineModel { NotificationType = PushNotificationType.Regular3, IntervalSeconds = 7 * Day, Funds = new Funds(0, 5) }
        };
    }
}

using Epic.DataCommon.Types;

namespace Epic.DataCommon.Models.OffLine
{
    /// <summary>
    /// What the offline bonus of a push notification gives: the regular bonuses' funds; the other
    /// notifications give none.
    /// </summary>
    public static class OfflineBonusLibrary
    {
        public static Funds GetFunds(PushNotificationType notificationType)
        {
            foreach (RegularOffLineBonus.OffLineModel model in new RegularOffLineBonus().OffLineModels)
            {
                if (model.NotificationType == notificationType)
                {
                    return model.Funds;
                }
            }
            return null;
        }
    }
}

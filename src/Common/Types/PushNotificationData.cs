/*
 * Holds the user id, device platform, device token and language for push notifications.
 * DevicePlatformType and LanguageCode are enum views over the short fields that convert on every
 * get and set, so each pair always reflects the same stored value.
 */
namespace Common.Types
{
    /// <summary>
    /// Данные для регистрации - отправки PushNotification.
    /// </summary>
    public class PushNotificationData
    {
        public PushNotificationData()
        { }

        public long UserId { get; set; }
        public short DevicePlatform { get; set; }
        public DevicePlatformType DevicePlatformType { get { return (DevicePlatformType)DevicePlatform; } set { DevicePlatform = (short)value; } }
        public string DeviceToken { get; set; }
        public short Language { get; set; }
        /// <summary>
        /// The setter narrows the enum to byte before storing it in the short Language field.
        /// </summary>
        public LanguageCode LanguageCode { get{ return (LanguageCode)Language; } set { Language = (byte)value; } }
    }
}

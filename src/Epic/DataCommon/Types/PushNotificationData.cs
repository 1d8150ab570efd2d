/*
 * Holds a push registration record that stores platform and language as Int16 numbers and exposes
 * typed enum properties over them.
 */
using System;

namespace Epic.DataCommon.Types
{
    public class PushNotificationData {

        public PushNotificationData() {
        }

        public Int64 UserId { get; set; }
        public Int16 DevicePlatform { get; set; }
        public DevicePlatformType DevicePlatformType {
            get { return ( DevicePlatformType )DevicePlatform; }
            set { DevicePlatform = ( Int16 )value; }
        }
        public String DeviceToken { get; set; }
        public Int16 Language { get; set; }
        public LanguageCode LanguageCode {
            get { return ( LanguageCode )Language; }
            // The value goes through a Byte cast, so only enum values 0 to 255 are stored as they
            // are; larger ones wrap.
            set { Language = ( Byte )value; }
        }
    }
}

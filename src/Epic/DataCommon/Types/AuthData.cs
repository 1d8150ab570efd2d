/*
 * Holds login credentials that round-trip through a pipe-separated string. ToString writes kind as
 * a byte, then device id, login id, access token and uuid, and the string constructor parses that
 * layout back. A null device id or access token becomes the "empty" marker. IsGuestId is true only
 * when the device id holds something other than that marker.
 */
using System;

namespace Epic.DataCommon.Types {
    public class AuthData {
        #region Constants

        private const String Separator = "|";
        public const String Empty = "empty";

        #endregion

        #region Ctor

        public AuthData( LoginInfoKind loginInfoKind, String deviceId, String loginId, String accessToken, String uuid = Empty ) {
            Kind = loginInfoKind;
            DeviceId = ( deviceId != null ) ? deviceId : Empty;
            LoginId = loginId;
            AccessToken = accessToken ?? Empty;
            Uuid = uuid;
        }
        public AuthData( String s ) {
            var parts = s.Split( Separator.ToCharArray() );
            // With fewer than four parts, every string property stays null and Kind keeps its
            // default.
            if( parts.Length >= 4 ) {
                // byte.Parse throws when the first part is not a whole number from 0 to 255.
                Kind = ( LoginInfoKind )byte.Parse( parts[0] );
                DeviceId = parts[1];
                LoginId = parts[2];
                AccessToken = parts[3];

                // Uuid is read only when there are exactly five parts; with six or more it stays
                // null.
                if( parts.Length == 5 ) {
                    Uuid = parts[4];
                }
            }
        }

        #endregion

        #region Public properties

        public LoginInfoKind Kind { get; private set; }
        public String DeviceId { get; private set; }
        public String LoginId { get; private set; }
        public String AccessToken { get; private set; }
        public String Uuid { get; private set; }
        public Boolean IsGuestId { get { return !String.IsNullOrEmpty( DeviceId ) && String.CompareOrdinal( DeviceId, Empty ) != 0; } }

        #endregion

        #region Public methods

        public override String ToString() {
            return String.Format( "{0}{4}{1}{4}{2}{4}{3}{4}{5}", ( byte )Kind, DeviceId, LoginId, AccessToken, Separator, Uuid );
        }

        #endregion
    }
}

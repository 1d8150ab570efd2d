using System;

namespace Common.Types
{
    /// <summary>
    /// Данные о юзере для авторизации через клиент
    /// </summary>
    public class AuthData
    {
        /// <summary>
        /// Тип
        /// </summary>
        public LoginInfoKind Kind { get; private set; }

        /// <summary>
        /// DeviceId = DeviceId для Guest, SSO-Id для Facebook, Email для Moimir
        /// </summary>
        public string DeviceId { get; private set; }

        /// <summary>
        /// Логин
        /// </summary>
        public string LoginId { get; private set; }

        /// <summary>
        /// Токен доступа
        /// </summary>
        public string AccessToken { get; private set; }

        /// <summary>
        /// Дополнительная информация - Uuid устройства из игры, пока используется для определения партнерской программы (SourceId)
        /// </summary>
        public string Uuid { get; private set; }

        /// <summary>
        /// Признак, что это Guest
        /// </summary>
        public bool IsGuestId
        {
            get
            {
                // True only when DeviceId holds a real value. Null, an empty string and the
                // "empty" placeholder all count as not a guest.
                return !string.IsNullOrEmpty(DeviceId) && string.CompareOrdinal(DeviceId, Empty) != 0;
            }
        }

        /// <summary>
        /// Признак, что поле AccessToken в AuthData не содержит корректных данных.
        /// </summary>
        public const string Empty = "empty";

        private const string Separator = "|";

        /// <summary>
        /// Конструктор!
        /// </summary>
        public AuthData(LoginInfoKind loginInfoKind, string deviceId, string loginId, string accessToken, string uuid = Empty)
        {
            Kind = loginInfoKind;
            // Null device id and token are replaced with the "empty" placeholder, so IsGuestId
            // returns false for them.
            DeviceId = deviceId ?? Empty;
            LoginId = loginId;
            AccessToken = accessToken ?? Empty;
            Uuid = uuid;
        }
        /// <summary>
        /// Parses the pipe-separated form written by ToString, for example "1|dev|login|tok|empty".
        /// </summary>
        public AuthData(string s)
        {
            string[] args = s.Split(Separator.ToCharArray());

            // With fewer than four fields nothing is set and all properties keep their defaults.
            // Because fields are split on "|", no field may itself contain "|".
            if (args.Length >= 4)
            {
                Kind = (LoginInfoKind)byte.Parse(args[0]);
                DeviceId = args[1];
                LoginId = args[2];
                AccessToken = args[3];
                // Uuid is read only when there are exactly five fields; otherwise it stays null.
                if (args.Length == 5)
                {
                    Uuid = args[4];
                }
            }
        }

        public override string ToString()
        {
            // Writes five fields: Kind as a number, DeviceId, LoginId, AccessToken and Uuid. A
            // null Uuid is written as an empty field, so it parses back as an empty string.
            string result = string.Format("{0}{4}{1}{4}{2}{4}{3}{4}{5}", ((byte)Kind), DeviceId, LoginId, AccessToken, Separator, Uuid);
            return result;
        }
    }
}

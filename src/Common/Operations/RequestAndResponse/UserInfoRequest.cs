using Obravel.ClientServerAPI.Operations;
using Obravel.ClientServerAPI.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    /// <summary>
    /// Request that loads the player's profile after login, using the temporary secret.
    /// </summary>
    public class UserInfoRequest : BaseRequest
    {
        public UserInfoRequest() { }

        /// <summary>
        /// Secret and language are required. The platform, the device token and the support code
        /// are optional and may be left at their defaults.
        /// </summary>
        public UserInfoRequest(string secret, byte language, byte devicePlatform, string deviceToken, string ralratiaCsCode)
        {
            Secret = secret;
            Language = language;
            DevicePlatform = devicePlatform;
            DeviceToken = deviceToken;
            RalratiaCsCode = ralratiaCsCode;
        }

        /// <summary>
        /// Временный секретный ключ.
        /// </summary>
        [DataMember(Code = (byte)ParameterCode.Secret, IsOptional = false)]
        public string Secret { get; set; }

        /// <summary>
        /// Код языка: 0-Русский, 1-Английский,2-Немецкий, 3-французский
        /// </summary>
        [DataMember(Code = (byte)ParameterCode.Language, IsOptional = false)]
        public byte Language { get; set; }

        /// <summary>
        /// Код платформы, с которой соединяется клиент: 1-iOS, 2-Android.
        /// </summary>
        [DataMember(Code = (byte)ParameterCode.DevicePlatform, IsOptional = true)]
        public byte DevicePlatform { get; set; }

        /// <summary>
        /// Токен устройства.
        /// </summary>
        [DataMember(Code = (byte)ParameterCode.DeviceToken, IsOptional = true)]
        public string DeviceToken { get; set; }

        /// <summary>
        /// Код, указанный пользователем в службу поддержки
        /// </summary>
        [DataMember(Code = (byte)ParameterCode.RalratiaCsCode, IsOptional = true)]
        public string RalratiaCsCode { get; set; }
    }
}

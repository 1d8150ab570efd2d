using Obravel.ClientServerAPI.Operations;
using Obravel.ClientServerAPI.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    /// <summary>
    /// Request that uploads the client log file, with an optional note from the player.
    /// </summary>
    public class UploadClientLogsRequest : BaseRequest
    {
        public UploadClientLogsRequest() { }

        /// <summary>
        /// LogBytes is required and Message is optional, so message may be null while logBytes must
        /// be set.
        /// </summary>
        public UploadClientLogsRequest(byte[] logBytes, string message)
        {
            LogBytes = logBytes;
            Message = message;
        }

        /// <summary>
        /// Массив байт с данными лога клиента.
        /// </summary>
        [DataMember(Code = (byte)ParameterCode.LogBytes, IsOptional = false)]
        public byte[] LogBytes { get; set; }

        /// <summary>
        /// Текст сообщения юзера о проблеме в игре, указзанный в момент отправки формы на выгрузку лога.
        /// </summary>
        [DataMember(Code = (byte)ParameterCode.Message, IsOptional = true)]
        public string Message { get; set; }
    }
}

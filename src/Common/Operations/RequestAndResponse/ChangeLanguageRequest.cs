/*
 * Asks to change the user's language, sent as one raw byte under the Language code; LanguageCode
 * reads that byte back as the enum.
 */
using Common.Types;
using Epic.DataCommon.Types;
using Obravel.ClientServerAPI.Operations;
using Obravel.ClientServerAPI.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class ChangeLanguageRequest : BaseRequest
    {
        public ChangeLanguageRequest()
        {
        }

        public ChangeLanguageRequest(byte language)
        {
            Language = language;
        }

        [DataMember(Code = (byte)ParameterCode.Language, IsOptional = false)]
        public byte Language { get; set; }

        /// <summary>
        /// This is a plain cast, so a byte with no matching LanguageCode member still converts,
        /// giving an undefined enum value.
        /// </summary>
        public LanguageCode LanguageCode
        {
            get { return (LanguageCode)Language; }
        }
    }
}

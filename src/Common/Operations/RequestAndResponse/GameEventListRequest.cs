/*
 * Request choosing whether news, game events or both are wanted, plus a language byte that
 * LanguageCode reads as the enum.
 */
using Common.Types;
using Epic.DataCommon.Types;
using Obravel.ClientServerAPI.Operations;
using Obravel.ClientServerAPI.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class GameEventListRequest : BaseRequest
    {
        public GameEventListRequest() {}

        public GameEventListRequest(bool isNews, bool isGameEvents, byte language)
        {
            IsNews = isNews;
            IsGameEvents = isGameEvents;
            Language = language;
        }

        /// <summary>
        /// All three fields are optional; the parameterless constructor leaves them at false, false
        /// and 0.
        /// </summary>
        [DataMember(Code = (byte)93, IsOptional = true)]
        public bool IsNews { get; set; }

        [DataMember(Code = (byte)92, IsOptional = true)]
        public bool IsGameEvents { get; set; }

        [DataMember(Code = (byte)117, IsOptional = true)]
        public byte Language { get; set; }

        /// <summary>
        /// A plain cast with no range check, so any byte comes back as a LanguageCode value, even
        /// one matching no named member.
        /// </summary>
        public LanguageCode LanguageCode { get { return (LanguageCode)Language; } }

    }
}

/*
 * Reply to a finished raid with optional reward items, a required social share bonus and an
 * optional finish code, or rebuilt from a received dictionary via BaseResponse.
 */
using System;
using System.Collections.Generic;
using Obravel.ClientServerAPI.Operations;
using Obravel.ClientServerAPI.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    /// <summary>
    /// Nullable fields removed, because there is a bug with nullable fields serialisation,
    /// reported to ExitGames
    /// </summary>
    public class FinishRaidResponse : BaseResponse
    {
        public FinishRaidResponse()
        {
        }

        public FinishRaidResponse(Dictionary<byte, object> dictionary)
            : base(dictionary)
        {
        }

        public FinishRaidResponse(List<Dictionary<byte, object>> items, int socialShareBonus, byte? finishLevelCode)
        {
            Items = items;
            SocialShareBonus = socialShareBonus;

            // Unwraps the nullable code into a plain byte. A null finishLevelCode leaves
            // FinishLevelCode at 0, the same as an explicit 0; for example, a code of 2 is stored
            // as 2, while null is read back as 0.
            if (finishLevelCode != null)
            {
                FinishLevelCode = (byte)finishLevelCode;
            }
        }

        [DataMember(Code = (byte)ParameterCode.Item, IsOptional = true)]
        public List<Dictionary<byte, object>> Items { get; private set; }

        [DataMember(Code = (byte)ParameterCode.SocialShareBonus, IsOptional = false)]
        public int SocialShareBonus { get; private set; }

        [DataMember(Code = (byte)ParameterCode.FinishLevelCode, IsOptional = true)]
        public byte FinishLevelCode { get; private set; }
    }
}

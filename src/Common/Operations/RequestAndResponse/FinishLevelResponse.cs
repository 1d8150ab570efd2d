/*
 * Reply to a finished level with an optional list of reward items, a required social share bonus
 * and an optional finish code.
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
    public class FinishLevelResponse : BaseResponse
    {
        public FinishLevelResponse()
        {
        }

        public FinishLevelResponse(Dictionary<byte, object> dictionary)
            : base(dictionary)
        {
        }

        public FinishLevelResponse(List<Dictionary<byte, object>> items, int socialShareBonus, byte? finishLevelCode)
        {
            Items = items;
            SocialShareBonus = socialShareBonus;

            // The nullable finishLevelCode is unwrapped into a plain byte. When it is null,
            // FinishLevelCode stays 0, so a null code and an explicit 0 look the same: null leaves
            // 0, while 3 stores 3.
            if (finishLevelCode != null)
            {
                FinishLevelCode = (byte) finishLevelCode;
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

/*
 * Reply to a finished dungeon run with optional reward items, a required social share bonus and an
 * optional DungeonInfo byte array; it can also be rebuilt from a received dictionary via
 * BaseResponse.
 */
using Common.Types;
using System.Collections.Generic;
using Obravel.ClientServerAPI.Operations;
using Obravel.ClientServerAPI.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    /// <summary>
    /// Nullable fields removed, because there is a bug with nullable fields serialisation,
    /// reported to ExitGames
    /// </summary>
    public class FinishTheDungeonResponse : BaseResponse
    {
        public FinishTheDungeonResponse()
        {
        }

        public FinishTheDungeonResponse(Dictionary<byte, object> dictionary)
            : base(dictionary)
        {
        }

        /// <summary>
        /// Stores all three arguments as given. Unlike ClientDataResponse, a null DungeonInfo stays
        /// null and is not replaced by an empty array.
        /// </summary>
        public FinishTheDungeonResponse(List<Dictionary<byte, object>> items, int socialShareBonus, byte[] dungeonInfo)
        {
            Items = items;
            SocialShareBonus = socialShareBonus;
            DungeonInfo = dungeonInfo;
        }

        [DataMember(Code = (byte)ParameterCode.Item, IsOptional = true)]
        public List<Dictionary<byte, object>> Items { get; private set; }

        [DataMember(Code = (byte)ParameterCode.SocialShareBonus, IsOptional = false)]
        public int SocialShareBonus { get; private set; }

        [DataMember(Code = (byte)ParameterCode.DungeonInfo, IsOptional = true)]
        public byte[] DungeonInfo { get; private set; }
    }
}

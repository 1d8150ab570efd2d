using System.Collections.Generic;

using Obravel.ClientServerAPI.Operations;
using Obravel.ClientServerAPI.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    /// <summary>
    /// Reply holding the whole player profile: user, quests, social links, heroes, inventory and
    /// purchase flag.
    /// </summary>
    public class UserInfoResponse : BaseResponse
    {
        public UserInfoResponse() { }

        /// <summary>
        /// Builds the reply from the raw parameter dictionary received from the server.
        /// </summary>
        public UserInfoResponse(Dictionary<byte, object> dictionary) : base(dictionary) { }

        /// <summary>
        /// Every property is marked required, so each argument should be non-null before the reply
        /// is serialized. The assignment order does not matter because each value goes to its own
        /// property.
        /// </summary>
        public UserInfoResponse(
            Dictionary<byte, object> user,
            List<Dictionary<byte, object>> quests,
            Dictionary<byte, object> socialConnects,
            int storageVersion,
            byte finishLevelCode,
            List<Dictionary<byte, object>> heroes,
            List<Dictionary<byte, object>> inventory,
            bool isPurchase
            )
        {
            User = user;
            Quests = quests;
            SocialConnects = socialConnects;
            StorageVersion = storageVersion;
            FinishLevelCode = finishLevelCode;
            IsPurchase = isPurchase;
            Heroes = heroes;
            Inventory = inventory;
        }

        /// <summary>
        /// Данные юзера
        /// </summary>
        [DataMember(Code = (byte)ParameterCode.User, IsOptional = false)]
        public Dictionary<byte, object> User { get; private set; }

        /// <summary>
        /// Текущее состояние заданий юзера
        /// </summary>
        [DataMember(Code = (byte)ParameterCode.Quests, IsOptional = false)]
        public List<Dictionary<byte, object>> Quests { get; private set; }

        /// <summary>
        /// Соц сети в которых подключен пользователь (Facebook, Moimir)
        /// </summary>
        [DataMember(Code = (byte)ParameterCode.SocialConnects, IsOptional = false)]
        public Dictionary<byte, object> SocialConnects { get; private set; }

        /// <summary>
        /// Версия соц. данных для текущего юзера
        /// </summary>
        [DataMember(Code = (byte)ParameterCode.StorageVersion, IsOptional = false)]
        public int StorageVersion { get; private set; }

        /// <summary>
        /// Код проигранного уровня,
        /// Если реальный код отличается, то в клиенте запускается логика получения наград за сюжетный уровень
        /// </summary>
        [DataMember(Code = (byte)ParameterCode.FinishLevelCode, IsOptional = false)]
        public byte FinishLevelCode { get; private set; }

        /// <summary>
        /// Совершались ли покупки
        /// </summary>
        [DataMember(Code = (byte)ParameterCode.IsPurchase, IsOptional = false)]
        public bool IsPurchase { get; private set; }

        /// <summary>
        /// Герои
        /// </summary>
        [DataMember(Code = (byte)ParameterCode.Heroes, IsOptional = false)]
        public List<Dictionary<byte, object>> Heroes { get; private set; }

        /// <summary>
        /// Инвентарь
        /// </summary>
        [DataMember(Code = (byte)ParameterCode.Inventory, IsOptional = false)]
        public List<Dictionary<byte, object>> Inventory { get; private set; }
    }
}

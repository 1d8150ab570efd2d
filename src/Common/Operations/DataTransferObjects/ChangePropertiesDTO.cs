/*
 * Carries a batch of optional changes, namely four currency deltas, a finished level code, hero
 * experience and quest lists, each tagged with a byte code for the dictionary form the second
 * constructor hands to BaseDTO. Every member is nullable or a reference type, so one left unset
 * stays null rather than reading as zero.
 */
using System.Collections.Generic;

namespace Common.Operations.DataTransferObjects
{
    public class ChangePropertiesDTO : Obravel.ClientServerAPI.Operations.DataTransferObjects.BaseDTO
    {
        public ChangePropertiesDTO()
        {  
        }

        /// <summary>
        /// Passes the raw byte-keyed dictionary to BaseDTO; this class contains no reading code of
        /// its own.
        /// </summary>
        public ChangePropertiesDTO(Dictionary<byte, object> dictionary) : base(dictionary)
        {
        }

        /// <summary>
        /// The four currency deltas are int?, so null, meaning nothing sent, stays distinct from a
        /// change of 0; their codes 100, 99, 82 and 98 are distinct within this DTO.
        /// </summary>
        [Obravel.ClientServerAPI.Operations.DataMember(Code = (byte)100, IsOptional = true)]
        public int? ChangeGold { get; private set; }
        [Obravel.ClientServerAPI.Operations.DataMember(Code = (byte)99, IsOptional = true)]
        public int? ChangeCrystal { get; private set; }
        [Obravel.ClientServerAPI.Operations.DataMember(Code = (byte)82, IsOptional = true)]
        public int? ChangeTeeth { get; private set; }
        [Obravel.ClientServerAPI.Operations.DataMember(Code = (byte)98, IsOptional = true)]
        public int? ChangeReputation { get; private set; }

        /// <summary>
        /// Обозначает код последня пройденого уровня замка.
        /// Передается при синхронизации. После этой синхранизации игрок не сможет пойти по ветви.
        /// </summary>
        [Obravel.ClientServerAPI.Operations.DataMember(Code = (byte)71, IsOptional = true)]
        public byte? FinishLevelCode { get; private set; }

        /// <summary>
        /// Maps a long key to an int amount; null means no experience changes were included.
        /// </summary>
        [Obravel.ClientServerAPI.Operations.DataMember(Code = (byte)70, IsOptional = true)]
        public Dictionary<long, int> ChangeHeroExp { get; private set; }

        #region Quests

        /// <summary>
        /// Created and updated quests are kept as raw byte-keyed dictionaries rather than typed
        /// objects, while deleted quests are given only as an array of long ids.
        /// </summary>
        [Obravel.ClientServerAPI.Operations.DataMember(Code = (byte)120, IsOptional = true)]
        public List<Dictionary<byte, object>> CreatedQuests { get; private set; }

        [Obravel.ClientServerAPI.Operations.DataMember(Code = (byte)119, IsOptional = true)]
        public List<Dictionary<byte, object>> UpdatedQuests { get; private set; }

        [Obravel.ClientServerAPI.Operations.DataMember(Code = (byte)118, IsOptional = true)]
        public long[] DeletedQuests { get; private set; }
        #endregion
    }
}

/*
 * Response pairing a required transaction id with an optional list of item dictionaries.
 */
using System.Collections.Generic;
using Obravel.ClientServerAPI.Operations;
using Obravel.ClientServerAPI.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class FyberTransactionResponce : BaseResponse
    {
        public FyberTransactionResponce() {}

        /// <summary>
        /// Stores both arguments without checks, so a null items list stays null, which the
        /// optional flag on Items allows.
        /// </summary>
        public FyberTransactionResponce(string transactionId, List<Dictionary<byte, object>> items)
        {
            TransactionId = transactionId;
            Items = items;
        }

        public FyberTransactionResponce(Dictionary<byte, object> dictionary) : base(dictionary) {}

        /// <summary>
        /// Required under code 88, but it has a public setter, so it can still change after
        /// construction.
        /// </summary>
        [DataMember(Code = (byte)88, IsOptional = false)]
        public string TransactionId { get; set; }

        [DataMember(Code = (byte)175, IsOptional = true)]
        public List<Dictionary<byte, object>> Items { get; private set; }
    }
}

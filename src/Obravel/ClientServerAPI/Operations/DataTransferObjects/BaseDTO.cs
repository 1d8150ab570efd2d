/*
 * Data object mapped to and from a byte-keyed dictionary through ServerOperationMapper; the
 * dictionary constructor throws when a non-optional code is missing.
 */
namespace Obravel.ClientServerAPI.Operations.DataTransferObjects {
    using System.Collections.Generic;

    using Utils.Extentions;

    public class BaseDTO {
        public BaseDTO() {
        }

        public BaseDTO(Dictionary<byte, object> dictionary) {
            ServerOperationMapper.SetObjectFromDictionary(dictionary, this);
        }

        public Dictionary<byte, object> ToDictionary() {
            return ServerOperationMapper.ToDictionary(this);
        }

        /// <summary>
        /// Prints the type name followed by the nested dictionary dump.
        /// </summary>
        public override string ToString() {
            return ToDictionary().ToDebugString(string.Format("{0} - ", GetType().Name));
        }
    }
}

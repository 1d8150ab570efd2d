/*
 * Storage item whose ToString lists each description label with the value at the same index, as
 * "label" = value, read through GetObject; there must be at least as many field types as labels.
 */
namespace Obravel.ClientServerAPI.Models.Storage {
    using System.Text;

    public abstract class BaseStorageItem : DataTypesToBytesBinder {
        private string[] _description;
        protected abstract string[] DescriptionSource { get; }

        public override string ToString() {
            var stringBuilder = new StringBuilder();
            for (int i = 0; i < DescriptionSource.Length; i++) {
                stringBuilder.AppendFormat("\"{0}\" = {1}; ", DescriptionSource[i], GetObject(i, BaseDataTypesSource[i]));
            }
            return stringBuilder.ToString();
        }
    }
}

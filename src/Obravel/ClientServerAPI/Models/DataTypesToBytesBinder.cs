/*
 * Binds a fixed list of field types to a value array and its byte form, converting between the two
 * through ByteParser. Subclasses supply the field types. Init takes either bytes, which are parsed
 * into Data on first read, or values, which are serialized into Bytes at once. Typed reads go
 * through Get and GetObject, which check the requested index and type against the field list
 * before returning the stored value.
 */
namespace Obravel.ClientServerAPI.Models {
    using System.Collections.Generic;
    using System.Linq;

    using Utils;

    using Utils.Parser;
    using Utils.Parser.DataTypes;

    public abstract class DataTypesToBytesBinder {
        private object[] _data;
        private IList<BaseDataType> _baseDataTypes;
        private IList<object> _defaultValues;
        protected abstract IList<BaseDataType> BaseDataTypesSource { get; }

        protected byte[] Bytes { get; set; }

        /// <summary>
        /// Parsed lazily from Bytes on first access and then kept; the private setter lets
        /// Init(object[]) supply the values directly.
        /// </summary>
        public object[] Data { get { return _data ?? (_data = ByteParser.ToObjects(BaseDataTypes, Bytes)); } private set { _data = value; } }
        public IList<BaseDataType> BaseDataTypes { get { return _baseDataTypes ?? (_baseDataTypes = BaseDataTypesSource); } }
        /// <summary>
        /// Built once, with one default per field type in the same order, so its array form can be
        /// passed to Init(object[]) as a fallback.
        /// </summary>
        public IList<object> GetDefaultValues {
            get {
                if (_defaultValues != null) return _defaultValues;
                _defaultValues = new List<object>(BaseDataTypes.Count);
                foreach(var baseDataType in BaseDataTypes) {
                    _defaultValues.Add(baseDataType.GetDefaultObject);
                }
                return _defaultValues;
            }
        }

        /// <summary>
        /// Null or empty bytes are accepted only when the type declares no fields; otherwise false
        /// is returned and nothing is stored.
        /// </summary>
        public bool Init(byte[] bytes) {
            if (bytes == null || bytes.Length == 0) {
                if (BaseDataTypes.Count != 0) return false;
            }
            Bytes = bytes;
            return true;
        }

        public bool Init(object[] datas) {
            if (datas == null || datas.Length == 0) {
                if (BaseDataTypes.Count != 0) return false;
            }
            Data = datas;
            DataToBytes();
            return true;
        }

        /// <summary>
        /// Returns null and logs an error in three cases: the index is past the field list, the
        /// field's declared type differs from the requested one, or the stored value fails that
        /// type's validation.
        /// </summary>
        protected object GetObject(int index, BaseDataType type) {
            if (BaseDataTypes.Count <= index) {
                Log.e("Requested out of bounds storage index for key {0}, at index {1}, requested type {2}.", 0, index, type);
                return null;
            }
            if (BaseDataTypes[index].Type != type.Type) {
                Log.e("Incorrect storage type for key {0}, at index {1}, requested type {2}, desired type {3}.",
                    0,
                    index,
                    type.Type,
                    BaseDataTypes[index].Type);
                return null;
            }
            if (!BaseDataTypes[index].Validate(Data[index])) {
                Log.e("Incorrect storage type for key {0}, at index {1}, requested type {2}, desired type {3}.",
                    0,
                    index,
                    Data[index].GetType().Name,
                    BaseDataTypes[index].Type);
                return null;
            }
            if (Data != null && Data.Length > index) return Data[index];
            return null;
        }

        /// <returns>Bin data and cast to type</returns>
        protected T Get<T>(int index) {
            // A mismatched cast type is only logged as a warning; the value is still cast to T.
            if (BaseDataTypes[index].GetSourceType != typeof(T)) {
                Log.w("Incorrect cast type for key {0}, at index {1}, cast type {2}, desired type {3}.",
                    0,
                    index,
                    typeof (T),
                    BaseDataTypes[index].GetType());
            }
            return (T)GetObject(index, BaseDataTypes[index]);
        }

        protected void DataToBytes() {
            Bytes = ByteParser.ToByteArray(BaseDataTypes, Data);
        }
    }
}

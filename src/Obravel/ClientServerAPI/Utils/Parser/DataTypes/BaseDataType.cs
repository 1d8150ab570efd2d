/*
 * Describes a column type of a binary record. The abstract base declares a name, a CLR type, a
 * default value, and reading and writing one value through BinaryReader and BinaryWriter. The
 * generic subclass fills these in from delegates given at construction. Validate and ToString rest
 * only on the abstract members, so a subclass supplies just those.
 */
namespace Obravel.ClientServerAPI.Utils.Parser.DataTypes {
    using System;
    using System.IO;

    /// <summary>
    /// Column type of a binary record: reads and writes one value and knows its default.
    /// </summary>
    public abstract class BaseDataType {
        public abstract string Type { get; }

        public abstract Type GetSourceType { get; }

        public abstract object GetDefaultObject { get; }

        public abstract object ToObject(BinaryReader reader);

        public abstract void ToByteArray(BinaryWriter writer, object obj);

        public bool Validate(object obj) {
            // IsInstanceOfType is false for null, so a null value never validates, even for a
            // reference type such as string.
            return GetSourceType.IsInstanceOfType(obj);
        }

        public override string ToString() {
            return Type;
        }
    }

    /// <summary>
    /// Column type of values of T, read and written by the given functions.
    /// </summary>
    public class BaseDataType<T> : BaseDataType {
        private readonly string _type;
        private readonly Func<BinaryReader, T> _read;
        private readonly Action<BinaryWriter, T> _write;
        private readonly Func<T> _default;

        public BaseDataType(string type, Func<BinaryReader, T> read, Action<BinaryWriter, T> write, Func<T> defaultValue) {
            _type = type;
            _read = read;
            _write = write;
            _default = defaultValue;
        }

        public override string Type {
            get { return _type; }
        }

        public override Type GetSourceType {
            get { return typeof(T); }
        }

        public override object GetDefaultObject {
            // Calls the factory on every read, so a factory that builds a new array gives each
            // caller its own instance.
            get { return _default(); }
        }

        public override object ToObject(BinaryReader reader) {
            return _read(reader);
        }

        public override void ToByteArray(BinaryWriter writer, object obj) {
            // The cast throws InvalidCastException when obj is not a T, and NullReferenceException
            // when obj is null and T is a value type.
            _write(writer, (T)obj);
        }
    }
}

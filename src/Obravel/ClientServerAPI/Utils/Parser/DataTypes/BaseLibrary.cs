/*
 * Ready-made column types for numbers, strings, booleans and arrays, each pairing a BinaryReader
 * call with the matching BinaryWriter call. Arrays, whether built by ArrayOf or by the byte-array
 * helpers, are prefixed with an Int32 count. Writers turn a null string or a null array into an
 * empty one, so reading it back yields empty rather than null.
 */
namespace Obravel.ClientServerAPI.Utils.Parser.DataTypes {
    using System;
    using System.IO;

    /// <summary>
    /// The plain column types. Arrays are written as an int count followed by their elements.
    /// </summary>
    public static class BaseLibrary {
        public static readonly BaseDataType Int = new BaseDataType<int>("Int", r => r.ReadInt32(), (w, v) => w.Write(v), () => 0);
        public static readonly BaseDataType Float = new BaseDataType<float>("Float", r => r.ReadSingle(), (w, v) => w.Write(v), () => 0f);
        public static readonly BaseDataType Byte = new BaseDataType<byte>("Byte", r => r.ReadByte(), (w, v) => w.Write(v), () => (byte)0);
        public static readonly BaseDataType UShort = new BaseDataType<ushort>("UShort", r => r.ReadUInt16(), (w, v) => w.Write(v), () => (ushort)0);
        public static readonly BaseDataType SByte = new BaseDataType<sbyte>("SByte", r => r.ReadSByte(), (w, v) => w.Write(v), () => (sbyte)0);
        /// <summary>
        /// BinaryWriter writes a string as a 7-bit encoded length followed by UTF-8 bytes, which is
        /// the form ReadString expects.
        /// </summary>
        public static readonly BaseDataType String = new BaseDataType<string>("String", r => r.ReadString(), (w, v) => w.Write(v ?? string.Empty), () => string.Empty);
        public static readonly BaseDataType Boolean = new BaseDataType<bool>("Boolean", r => r.ReadBoolean(), (w, v) => w.Write(v), () => false);
        public static readonly BaseDataType IntArray = ArrayOf<int>("IntArray", r => r.ReadInt32(), (w, v) => w.Write(v));
        public static readonly BaseDataType ByteArray = new BaseDataType<byte[]>("ByteArray", ReadByteArray, WriteByteArray, () => new byte[0]);

        /// <summary>
        /// The column type of arrays whose elements are read and written by the given functions.
        /// </summary>
        public static BaseDataType ArrayOf<T>(string type, Func<BinaryReader, T> read, Action<BinaryWriter, T> write) {
            return new BaseDataType<T[]>(type, reader => {
                // A negative count read from the stream makes this allocation throw
                // OverflowException. For example, a count of 3 followed by three elements yields a
                // 3-element array.
                var result = new T[reader.ReadInt32()];
                for (var i = 0; i < result.Length; i++) {
                    result[i] = read(reader);
                }
                return result;
            }, (writer, values) => {
                values = values ?? new T[0];
                writer.Write(values.Length);
                foreach (var value in values) {
                    write(writer, value);
                }
            }, () => new T[0]);
        }

        private static byte[] ReadByteArray(BinaryReader reader) {
            var count = reader.ReadInt32();
            var result = reader.ReadBytes(count);
            // ReadBytes returns fewer bytes at the end of the stream instead of throwing. For
            // example, a count of 10 with 4 bytes left gives 4, so this check turns the short read
            // into the same EndOfStreamException the other readers throw.
            if (result.Length < count) throw new EndOfStreamException();
            return result;
        }

        private static void WriteByteArray(BinaryWriter writer, byte[] values) {
            values = values ?? new byte[0];
            writer.Write(values.Length);
            writer.Write(values);
        }
    }
}

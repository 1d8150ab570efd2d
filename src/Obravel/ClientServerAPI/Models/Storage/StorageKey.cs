/*
 * Numeric storage key that can also be viewed as a short byte array. Whichever form the
 * constructor receives is stored, and the other is derived on first use and cached. Equality and
 * hashing use only the numeric value, and two keys are equal only when they are also of the same
 * runtime type.
 */
namespace Obravel.ClientServerAPI.Models.Storage {
    using System;
    using System.Collections.Generic;
    using System.Text;

    public class StorageKey {
        private long? _key;
        private byte[] _b;
        public long Key {
            get {
                if (!_key.HasValue) _key = BytesToKey(Bytes);
                return _key.Value;
            }
            private set {
                _key = value;
            }
        }

        public StorageKey(long key) {
            Key = key;
        }

        protected StorageKey(params byte[] bytes)
        {
            Bytes = bytes;
        }

        private byte[] Bytes { get {
            if (_b == null) _b = KeyToBytes(Key);
            return _b;
        } set {
            _b = value;
        } }

        /// <summary>
        /// Pads arrays shorter than 8 bytes with zeros at the high end before converting, and
        /// throws on more than 8 bytes. For example, [2, 1] becomes [2, 1, 0, 0, 0, 0, 0, 0], which
        /// is 258 on a little-endian machine.
        /// </summary>
        private static long BytesToKey(byte[] bytes) {
            if (bytes.Length > 8) throw new Exception("Length more 8 it is " + bytes.Length);
            byte[] buff;
            if (bytes.Length < 8) {
                buff = new byte[] { 0, 0, 0, 0, 0, 0, 0, 0 };
                for (int i = 0; i < 8; i++) {
                    buff[i] = i < bytes.Length ? bytes[i] : (byte)0;
                }
            } else {
                buff = bytes;
            }
            
            return BitConverter.ToInt64(buff, 0);
        }

        /// <summary>
        /// Drops zero bytes from the high end of BitConverter's output. On a little-endian machine,
        /// 258 gives [2, 1, 0, 0, 0, 0, 0, 0]; the scan from the end skips the six zeros and
        /// collects 1 then 2, and the reverse yields [2, 1]. A key of 0 yields an empty array, and
        /// negative values keep all 8 bytes.
        /// </summary>
        private static byte[] KeyToBytes(long key) {
            var bytesOriginalArray = BitConverter.GetBytes(key);

            var bytes = new List<byte>();
            var byteIsLast = false;
            for (var i = bytesOriginalArray.Length - 1; i >= 0; i--) {
                if (!byteIsLast && bytesOriginalArray[i] == 0) continue;
                byteIsLast = true;
                bytes.Add(bytesOriginalArray[i]);
            }
            bytes.Reverse();
            return bytes.ToArray();
        }

        protected bool Equals(StorageKey other) {
            return Key == other.Key;
        }

        public override int GetHashCode() {
            return Key.GetHashCode();
        }

        public override bool Equals(object obj) {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((StorageKey) obj);
        }

        public override string ToString() {
            return Key.ToString();
        }

        public virtual string ToViewString() {
            return ToString();
        }

        public string ToStringFull() {
            if (Bytes.Length == 0) {
                return string.Format("Key = {0}, bytes=[]", Key);
            }
            var stringBuilder = new StringBuilder(Bytes[0].ToString());
            for (var i = 1; i < Bytes.Length; i++) {
                stringBuilder.AppendFormat(", {0}", Bytes[i]);
            }
            return string.Format("Key = {0}, bytes=[{1}]", Key, stringBuilder);
        }
    }
}

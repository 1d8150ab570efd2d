// Stand-in for CodeStage Anti-Cheat Toolkit: the obscured value types. Here each keeps its plain value
// (nothing is encrypted), so a crypto key changes nothing; the types convert to and from their values.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public struct ObscuredInt
    {
        int value;

        ObscuredInt(int value)
        {
            this.value = value;
        }

        public static void SetNewCryptoKey(int newKey)
        {
        }

        public static implicit operator ObscuredInt(int value) { return new ObscuredInt(value); }
        public static implicit operator int(ObscuredInt obscured) { return obscured.value; }

        public override string ToString() { return value.ToString(); }
    }

    [Serializable]
    public struct ObscuredShort
    {
        short value;

        ObscuredShort(short value)
        {
            this.value = value;
        }

        public static void SetNewCryptoKey(int newKey)
        {
        }

        public static implicit operator ObscuredShort(short value) { return new ObscuredShort(value); }
        public static implicit operator short(ObscuredShort obscured) { return obscured.value; }

        public override string ToString() { return value.ToString(); }
    }

    [Serializable]
    public struct ObscuredBool
    {
        bool value;

        ObscuredBool(bool value)
        {
            this.value = value;
        }

        public static void SetNewCryptoKey(int newKey)
        {
        }

        public static implicit operator ObscuredBool(bool value) { return new ObscuredBool(value); }
        public static implicit operator bool(ObscuredBool obscured) { return obscured.value; }

        public override string ToString() { return value.ToString(); }
    }

    [Serializable]
    public struct ObscuredByte
    {
        byte value;

        ObscuredByte(byte value)
        {
            this.value = value;
        }

        public static void SetNewCryptoKey(int newKey)
        {
        }

        public static implicit operator ObscuredByte(byte value) { return new ObscuredByte(value); }
        public static implicit operator byte(ObscuredByte obscured) { return obscured.value; }

        public override string ToString() { return value.ToString(); }
    }

    [Serializable]
    public struct ObscuredLong
    {
        long value;

        ObscuredLong(long value)
        {
            this.value = value;
        }

        public static void SetNewCryptoKey(int newKey)
        {
        }

        public static implicit operator ObscuredLong(long value) { return new ObscuredLong(value); }
        public static implicit operator long(ObscuredLong obscured) { return obscured.value; }

        public override string ToString() { return value.ToString(); }
    }

    [Serializable]
    public struct ObscuredUShort
    {
        ushort value;

        ObscuredUShort(ushort value)
        {
            this.value = value;
        }

        public static void SetNewCryptoKey(int newKey)
        {
        }

        public static implicit operator ObscuredUShort(ushort value) { return new ObscuredUShort(value); }
        public static implicit operator ushort(ObscuredUShort obscured) { return obscured.value; }

        public override string ToString() { return value.ToString(); }
    }

    /// <summary>
    /// Unlike the toolkit's types, this struct and each one after it wraps no value and has no
    /// conversions to or from one, so it can't hold a field's value; its only member is a key
    /// setter that does nothing.
    /// </summary>
    public struct ObscuredChar
    {
        public static void SetNewCryptoKey(char newKey)
        {
        }
    }

    public struct ObscuredDecimal
    {
        public static void SetNewCryptoKey(int newKey)
        {
        }
    }

    public struct ObscuredDouble
    {
        public static void SetNewCryptoKey(int newKey)
        {
        }
    }

    public struct ObscuredFloat
    {
        public static void SetNewCryptoKey(int newKey)
        {
        }
    }

    public struct ObscuredQuaternion
    {
        public static void SetNewCryptoKey(int newKey)
        {
        }
    }

    public struct ObscuredSByte
    {
        public static void SetNewCryptoKey(int newKey)
        {
        }
    }

    public struct ObscuredString
    {
        public static void SetNewCryptoKey(string newKey)
        {
        }
    }

    public struct ObscuredUInt
    {
        public static void SetNewCryptoKey(int newKey)
        {
        }
    }

    public struct ObscuredULong
    {
        public static void SetNewCryptoKey(int newKey)
        {
        }
    }

    public struct ObscuredVector2
    {
        public static void SetNewCryptoKey(int newKey)
        {
        }
    }

    public struct ObscuredVector3
    {
        public static void SetNewCryptoKey(int newKey)
        {
        }
    }
}

namespace Obravel.ClientServerAPI.Utils.Parser {
    /// <summary>
    /// Names a plain column type of BaseLibrary, for layouts written as a list of names.
    /// </summary>
    public enum DataType : byte {
        Int,
        Byte,
        Bool,
        String,
        IntArray,
        ByteArray
    }
}

namespace Obravel.ClientServerAPI.Utils.Parser {
  using DataTypes;
  using System;
  using System.Collections.Generic;
  using System.IO;
  using System.Linq;

  public static class ByteParser {
    public static List<DataType> Create(params DataType[] description) {
      return new List<DataType>(description);
    }

    /// <summary>
    /// A copy of the layout with one more column at its end; the given layout is left as it is.
    /// </summary>
    public static List<DataType> Add(IList<DataType> description, DataType dataType) {
      return new List<DataType>(description) { dataType };
    }

    public static object[] ToObjects(IList<DataType> description, byte[] bytes) {
      return ToObjects(ToBaseDataTypes(description), bytes);
    }

    public static byte[] ToByteArray(IList<DataType> description, object[] data) {
      return ToByteArray(ToBaseDataTypes(description), data);
    }

    private static IList<BaseDataType> ToBaseDataTypes(IList<DataType> description) {
      return description.Select(dataType => BaseDataTypes[dataType]).ToList();
    }

    private static readonly Dictionary<DataType, BaseDataType> BaseDataTypes = new Dictionary<DataType, BaseDataType> {
      { DataType.Int, BaseLibrary.Int },
      { DataType.Byte, BaseLibrary.Byte },
      { DataType.Bool, BaseLibrary.Boolean },
      { DataType.String, BaseLibrary.String },
      { DataType.IntArray, BaseLibrary.IntArray },
      { DataType.ByteArray, BaseLibrary.ByteArray },
    };

    /// <summary>
    /// Преобразует массив байт в массив объектов, согласно описанию
    /// </summary>
    /// <param name="description">Описание, полученное методом GetFunctionParameters</param>
    /// <param name="bytes">Массив байт</param>
    public static object[] ToObjects(IList<BaseDataType> description, byte[] bytes) {
      var result = new object[description.Count];
      // A null message is read as empty, so every field falls back to its default.
      bytes = bytes ?? new byte[0];
      if (description.Count == 0 && bytes.Length == 0) {
        return result;
      }
      using (var reader = new BinaryReader(new MemoryStream(bytes))) {
        for (var i = 0; i < description.Count; i++) {
          result[i] = ToObject(description[i], reader);
        }
      }
      return result;
    }

    private static object ToObject(BaseDataType dataType, BinaryReader reader) {
      try {
        // A field cut off by the end of a short message yields its default instead of failing.
        // Later fields then hit the end too and also get defaults.
        return dataType.ToObject(reader);
      } catch (EndOfStreamException) {
        return dataType.GetDefaultObject;
      }
    }

    /// <summary>
    /// Преобразует массив параметров в соответствии с описанием в массив байт для отправки
    /// </summary>
    /// <param name="description">Описание, полученное методом GetFunctionParameters</param>
    /// <param name="data">Массив параметров для отправки</param>
    public static byte[] ToByteArray(IList<BaseDataType> description, object[] data) {
      byte[] result;
      using (var stream = new MemoryStream()) {
        using (var writer = new BinaryWriter(stream)) {
          for (var i = 0; i < description.Count; i++) {
            try {
              description[i].ToByteArray(writer, data[i]);
            } catch (Exception ex) {
              // The message lists every field type, the failing index, and its type and value. The
              // original exception is kept as the inner exception.
              throw new Exception(string.Format("DataTypes[{0}], description[{1}]={2}, data[{1}]={3}", string.Join(", ", description.Select(x => x.ToString()).ToArray()), i, description[i], data[i]), ex);
            }
          }
        }
        // ToArray still works after the writer has closed the stream.
        result = stream.ToArray();
      }
      return result;
    }
  }
}

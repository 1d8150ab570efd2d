using System;
using System.Globalization;
using System.Text;

namespace Epic.DataCommon.Types
{
	/// <summary>
	/// Reads values out of text: prices as the stores show them, colours, and the fields of
	/// serialized messages. Text that holds no such value gives the default.
	/// </summary>
	public static class StringHelper
	{
		/// <summary>
		/// The number in a price text such as "0.99 $", "$1,99" or "1 299,00 RUB"; the last '.' or
		/// ',' is the decimal point. No digits give 0.
		/// </summary>
		public static float GetFloatFromCustomString(this string text)
		{
			if (string.IsNullOrEmpty(text)) return 0f;
			var number = new StringBuilder();
			foreach (var c in text)
			{
				if (char.IsDigit(c)) number.Append(c);
				else if ((c == '.' || c == ',') && number.Length > 0) number.Append('.');
			}
			var s = number.ToString().TrimEnd('.');
			var point = s.LastIndexOf('.');
			if (point >= 0) s = s.Substring(0, point).Replace(".", string.Empty) + s.Substring(point);
			float result;
			return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out result) ? result : 0f;
		}

		public static int GetInt(string text, int defaultValue)
		{
			int result;
			return int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : defaultValue;
		}

		public static byte GetByte(string text, int defaultValue)
		{
			byte result;
			return byte.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : (byte)defaultValue;
		}

		/// <summary>
		/// The colour of six hex digits "rrggbb", opaque.
		/// </summary>
		public static UnityEngine.Color HexToColor(string hex)
		{
			var rgb = int.Parse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
			return new UnityEngine.Color((rgb >> 16 & 0xFF) / 255f, (rgb >> 8 & 0xFF) / 255f, (rgb & 0xFF) / 255f, 1f);
		}

		/// <summary>
		/// Takes "true"/"false" and numbers, where any number but 0 is true.
		/// </summary>
		public static bool GetBool(string text, bool defaultValue)
		{
			bool result;
			if (bool.TryParse(text, out result)) return result;
			int number;
			return int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out number) ? number != 0 : defaultValue;
		}
	}
}

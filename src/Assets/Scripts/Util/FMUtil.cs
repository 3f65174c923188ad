/*
 * Formats integers with comma groups in any locale, so 1234567 becomes 1,234,567, and checks a
 * JSON object for a key.
 */
using System.Globalization;
using LitJson;

public static class FMUtil {
	public static string FormatComma(int value) {
		return value.ToString("#,##0", CultureInfo.InvariantCulture);
	}

	public static bool JsonDataContainsKey(JsonData data, string key) {
		return data.Keys.Contains(key);
	}
}

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Json;
using System.Linq;
using System.Text;

namespace WelbeBex.Xplat
{
    /// <summary>
    /// Helpers between the JSON wrappers and System.Json, where a JSON null is a null JsonValue.
    /// </summary>
    internal static class Extensions
    {
        // Indexed by JSONDateFormat.
        private static readonly string[] DateFormats =
        {
            "yyyy-MM-dd'T'HH:mm:ss",
            "yyyy-MM-dd'T'HH:mm:ss.fff",
            "yyyy-MM-dd'T'HH:mm:sszzz",
            "yyyy-MM-dd'T'HH:mm:ss.fffzzz",
        };

        public static JsonValue GetValue(this JsonObject obj, string name)
        {
            JsonValue value;
            obj.TryGetValue(name, out value);
            return value;
        }

        #region - Coercion from native values -

        public static object CoerceAsAny(this JsonValue value)
        {
            switch (value?.JsonType)
            {
                case JsonType.Object:
                    return value.CoerceAsJSONObject();
                case JsonType.Array:
                    return value.CoerceAsJSONArray();
                case JsonType.String:
                    return (string)value;
                case JsonType.Boolean:
                    return (bool)value;
                case JsonType.Number:
                    // Parsing the JSON text as a long fails for a fraction or a number out of range.
                    long whole;
                    if (long.TryParse(value.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out whole))
                        return whole;
                    return (double)value;
            }
            return null;
        }

        public static JSONObject CoerceAsJSONObject(this JsonValue value)
        {
            return value is JsonObject nativeObject ? new JSONObject(nativeObject) : null;
        }

        public static JSONArray CoerceAsJSONArray(this JsonValue value)
        {
            return value is JsonArray nativeArray ? new JSONArray(nativeArray) : null;
        }

        public static string CoerceAsString(this JsonValue value)
        {
            switch (value.JsonType)
            {
                case JsonType.String:
                    return (string)value;
                case JsonType.Number:
                case JsonType.Boolean:
                    // System.Json writes numbers and bools in the invariant culture.
                    return value.ToString();
            }
            return null;
        }

        public static bool? CoerceAsBool(this JsonValue value)
        {
            if (value.JsonType == JsonType.Number)
                return (double)value != 0;
            // A bool's text and the strings "true" and "false" parse; anything else gives null.
            bool result;
            return bool.TryParse(value.CoerceAsString(), out result) ? result : (bool?)null;
        }

        public static int? CoerceAsInt(this JsonValue value)
        {
            var number = value.CoerceAsWholeNumber();
            return number >= int.MinValue && number <= int.MaxValue ? (int?)number : null;
        }

        public static long? CoerceAsLong(this JsonValue value)
        {
            var number = value.CoerceAsWholeNumber();
            return number >= long.MinValue && number <= long.MaxValue ? (long?)number : null;
        }

        public static float? CoerceAsFloat(this JsonValue value)
        {
            return (float?)value.CoerceAsDouble();
        }

        public static double? CoerceAsDouble(this JsonValue value)
        {
            double number;
            return double.TryParse(value.CoerceAsString(), NumberStyles.Float, CultureInfo.InvariantCulture, out number) ? number : (double?)null;
        }

        /// <summary>
        /// The number, or numeric string, with any fraction cut as a cast does; null when it is
        /// not a number or is beyond decimal's range.
        /// </summary>
        private static decimal? CoerceAsWholeNumber(this JsonValue value)
        {
            decimal number;
            return decimal.TryParse(value.CoerceAsString(), NumberStyles.Float, CultureInfo.InvariantCulture, out number) ? decimal.Truncate(number) : (decimal?)null;
        }

        public static DateTime? CoerceAsDate(this JsonValue value, JSONDateFormat format)
        {
            // A text without a time zone is taken as UTC, and one with a time zone is moved to UTC;
            // the time zone forms also read ISO 8601's "Z" as UTC.
            DateTime date;
            var formats = new[] { DateFormats[(int)format], DateFormats[(int)format].Replace("zzz", "'Z'") };
            return DateTime.TryParseExact(value.CoerceAsString(), formats, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out date) ? date : (DateTime?)null;
        }

        #endregion

        #region - Conversion to native values -

        /// <summary>
        /// Takes a JSONObject, JSONArray, string, bool, int, long, float or double, or a
        /// DateTimeOffset with a format. Null gives null, which System.Json writes as JSON null.
        /// </summary>
        public static JsonValue ToNativeValue(this object value, JSONDateFormat? format = null)
        {
            switch (value)
            {
                case JSONObject jsonObject:
                    return (JsonObject)jsonObject;
                case JSONArray jsonArray:
                    return (JsonArray)jsonArray;
                case string text:
                    return text;
                case bool boolean:
                    return boolean;
                case int number:
                    return number;
                case long number:
                    return number;
                case float number:
                    return number;
                case double number:
                    return number;
                case DateTimeOffset date:
                    // The forms without a time zone are written in UTC.
                    var dateToWrite = format < JSONDateFormat.ISO8601WithTimeZone ? date.ToUniversalTime() : date;
                    return dateToWrite.ToString(DateFormats[(int)format], CultureInfo.InvariantCulture);
            }
            return null;
        }

        public static JsonArray ToNativeArray<T>(IEnumerable<T> values, JSONDateFormat? format = null)
        {
            if (values == null)
                return null;
            return new JsonArray(values.Select((value) => ToNativeValue(value, format)));
        }

        #endregion

        #region - Text and files -

        /// <summary>
        /// Drops the blanks that System.Json writes after ':' and ','; blanks inside strings stay.
        /// </summary>
        public static string ProcessJSONString(this string jsonString)
        {
            var builder = new StringBuilder(jsonString.Length);
            var inString = false;
            var escaped = false;
            foreach (var c in jsonString)
            {
                if (inString)
                {
                    if (escaped)
                        escaped = false;
                    else if (c == '\\')
                        escaped = true;
                    else if (c == '"')
                        inString = false;
                }
                else if (c == '"')
                    inString = true;
                else if (c == ' ')
                    continue;
                builder.Append(c);
            }
            return builder.ToString();
        }

        public static string ToJSON(this byte[] jsonData, Encoding encoding)
        {
            // A leading byte-order mark decodes to U+FEFF, which the parser refuses.
            return encoding.GetString(jsonData).TrimStart('\uFEFF');
        }

        public static string ReadFromFile(this FileInfo file, Encoding encoding)
        {
            return File.ReadAllBytes(file.FullName).ToJSON(encoding);
        }

        public static void WriteToFile(this FileInfo file, string text)
        {
            // UTF-8 without a byte-order mark; an existing file is truncated.
            File.WriteAllText(file.FullName, text);
        }

        #endregion
    }
}

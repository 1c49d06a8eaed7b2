/*
 * Checks JSONObject and JSONArray: parse failures, compact serialization, coercion of array items
 * to typed arrays, the four date forms, bytes and files with byte order marks, and value
 * equivalence. Most tests serialize a value, parse the text again and compare the two, so both
 * writing and reading are checked in one pass.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using WelbeBex.Xplat;
using Xunit;

namespace WelbeBex.Tests
{
    public class JsonTests
    {
        [Theory]
        [InlineData("{\"a\": ", false)]
        [InlineData("[1, 2]", false)]
        [InlineData("{\"a\": 1}", true)]
        public void ParseFailuresComeOutAsJSONException(string text, bool asArray)
        {
            // Text of the wrong top-level kind also fails with JSONException, as an array parsed
            // as an object or the reverse.
            Assert.Throws<JSONException>(() => asArray ? (object)JSONArray.Parse(text) : JSONObject.Parse(text));
        }

        [Fact]
        public void ValuesRoundTripThroughCompactText()
        {
            var inner = new JSONObject();
            inner.SetBool("b", true);
            var obj = new JSONObject();
            obj.SetObject("o", inner);
            obj.SetArray("a", JSONArray.Parse("[1]"));
            obj.SetString("s", "say \"a, b\"");
            obj.SetLong("l", long.MaxValue);
            obj.SetFloat("f", 1.5f);
            obj.SetDouble("d", 0.1);
            obj.SetNull("n");
            obj.SetArrayOfInts("i", new int?[] { 1, null });
            // A null array is stored as JSON null.
            obj.SetArrayOfStrings("x", null);

            var text = obj.ToJSONString();
            var read = JSONObject.Parse(text);

            // Keys come out sorted and without spaces, whatever order they were set in;
            // long.MaxValue is written in full, and inner quotes are escaped.
            Assert.Equal("{\"a\":[1],\"d\":0.1,\"f\":1.5,\"i\":[1,null],\"l\":9223372036854775807,\"n\":null,\"o\":{\"b\":true},\"s\":\"say \\\"a, b\\\"\",\"x\":null}", text);
            Assert.True(obj.IsEquivalent(read));
            // The long reads back exactly, with no precision lost to a double.
            Assert.Equal(long.MaxValue, read.GetLong("l"));
            Assert.Equal(1.5f, read.GetFloat("f"));
            Assert.Equal(new int?[] { 1, null }, read.GetArrayOfInts("i"));
            Assert.Equal("say \"a, b\"", read.GetString("s"));
            Assert.True(read.GetObject("o").GetBool("b"));
            // A missing key gives null.
            Assert.Null(read.GetString("missing"));
        }

        [Theory]
        [InlineData("2.7", "2.7", true, 2, 2L, 2.7)]
        [InlineData("0", "0", false, 0, 0L, 0.0)]
        [InlineData("9007199254740993", "9007199254740993", true, null, 9007199254740993L, 9007199254740992.0)]
        [InlineData("1e30", "1E+30", true, null, null, 1e30)]
        [InlineData("\"42.5\"", "42.5", null, 42, 42L, 42.5)]
        [InlineData("\"false\"", "false", false, null, null, null)]
        [InlineData("true", "true", true, null, null, null)]
        [InlineData("{}", null, null, null, null, null)]
        public void ItemsCoerceOrGiveNull(string json, string text, bool? flag, int? whole, long? longWhole, double? number)
        {
            // Each value is wrapped in an array so every typed As method reads it as item 0. From
            // the test data: 2.7 gives int 2, with the fraction dropped, and true. 0 gives false.
            // 9007199254740993 fits a long but not an int, and as a double it rounds to ...992.
            // 1e30 fits neither whole type. The string "42.5" converts to numbers but not to a
            // bool. An object gives null everywhere.
            var array = JSONArray.Parse("[" + json + "]");

            Assert.Equal(text, array.AsStrings()[0]);
            Assert.Equal(flag, array.AsBools()[0]);
            Assert.Equal(whole, array.AsInts()[0]);
            Assert.Equal(longWhole, array.AsLongs()[0]);
            Assert.Equal(number, array.AsDoubles()[0]);
        }

        [Fact]
        public void IndexerGivesLongForWholeNumbersAndWrapsTheSameObject()
        {
            var array = JSONArray.Parse("[9007199254740993, 2.0, 2.5, 1e30, \"s\", false, null, {}, []]");

            // Whole numbers come back as long even when written 2.0, while 2.5 and 1e30, which is
            // too big for a long, come back as double.
            Assert.Equal(9007199254740993L, array[0]);
            Assert.Equal(2L, array[1]);
            Assert.Equal(2.5, array[2]);
            Assert.Equal(1e30, array[3]);
            Assert.Equal("s", array[4]);
            Assert.Equal(false, array[5]);
            Assert.Null(array[6]);
            Assert.IsType<JSONArray>(array[8]);
            ((JSONObject)array[7]).SetInt("a", 1);
            Assert.Equal(1, array.AsObjects()[7].GetInt("a"));
        }

        [Theory]
        [InlineData(JSONDateFormat.ISO8601, "2020-01-02T01:04:05")]
        [InlineData(JSONDateFormat.ISO8601WithMilliseconds, "2020-01-02T01:04:05.678")]
        [InlineData(JSONDateFormat.ISO8601WithTimeZone, "2020-01-02T03:04:05+02:00")]
        [InlineData(JSONDateFormat.ISO8601WithMillisecondsAndTimeZone, "2020-01-02T03:04:05.678+02:00")]
        public void DatesRoundTripInEachFormat(JSONDateFormat format, string text)
        {
            // 03:04:05.678 at +02:00 is 01:04:05.678 UTC, which the forms without a time zone
            // write, and the forms without milliseconds drop the 678.
            var date = new DateTimeOffset(2020, 1, 2, 3, 4, 5, 678, TimeSpan.FromHours(2));
            var obj = new JSONObject();
            obj.SetDate("d", date, format);

            var read = JSONObject.Parse(obj.ToJSONString()).GetDate("d", format);

            Assert.Equal(text, obj.GetString("d"));
            Assert.Equal(text.Contains(".") ? date : date.AddMilliseconds(-678), read);
            // Dates read back at offset zero in every form.
            Assert.Equal(TimeSpan.Zero, read.Value.Offset);
            // Each text fails to read in the next form.
            Assert.Null(obj.GetDate("d", (JSONDateFormat)(((int)format + 1) % 4)));
        }

        [Fact]
        public void TimeZoneFormsReadZAsUtc()
        {
            var utc = new DateTimeOffset(2024, 5, 1, 10, 20, 30, TimeSpan.Zero);

            // A trailing Z is read as UTC in both time zone forms.
            Assert.Equal(utc.AddMilliseconds(123), JSONObject.Parse("{\"d\": \"2024-05-01T10:20:30.123Z\"}").GetDate("d", JSONDateFormat.ISO8601WithMillisecondsAndTimeZone));
            Assert.Equal(utc, JSONArray.Parse("[\"2024-05-01T10:20:30Z\"]").AsDates(JSONDateFormat.ISO8601WithTimeZone)[0]);
        }

        [Fact]
        public void BytesWithByteOrderMarkAndFilesRoundTrip()
        {
            var obj = JSONObject.Parse("{\"name\": \"Zoë\"}");
            // The UTF-8 byte order mark is put before the bytes, and Parse has to skip it.
            var utf8 = Encoding.UTF8.GetPreamble().Concat(obj.ToBytes()).ToArray();
            var utf16 = Encoding.Unicode.GetPreamble().Concat(Encoding.Unicode.GetBytes(obj.ToJSONString())).ToArray();
            var path = Path.GetTempFileName();
            try
            {
                // The file starts longer than the JSON, so the byte comparison below shows
                // WriteToFile replaces the old content rather than overwriting only its start.
                File.WriteAllText(path, new string(' ', 100));
                obj.WriteToFile(path);

                Assert.Equal(obj.ToBytes(), File.ReadAllBytes(path));
                Assert.Equal("Zoë", JSONObject.ReadFromFile(path).GetString("name"));
            }
            finally
            {
                File.Delete(path);
            }
            Assert.Equal("Zoë", JSONObject.Parse(utf8).GetString("name"));
            // UTF-16 text with its byte order mark parses when the encoding is given.
            Assert.Equal("Zoë", JSONObject.Parse(utf16, Encoding.Unicode).GetString("name"));
        }

        [Theory]
        [InlineData("{\"a\": 1, \"b\": [1, \"x\"]}", "{\"b\": [1, \"x\"], \"a\": 1.0}", true)]
        [InlineData("{\"a\": \"x\"}", "{\"a\": \"y\"}", false)]
        [InlineData("{\"a\": 1}", "{\"b\": 1}", false)]
        [InlineData("[\"a\"]", "[\"b\"]", false)]
        [InlineData("[1]", "[1.5]", false)]
        [InlineData("[null, [{}]]", "[null, [{}]]", true)]
        [InlineData("[[1]]", "[[1, 2]]", false)]
        public void EquivalenceComparesValues(string left, string right, bool expected)
        {
            // Wrapped in an array, so that arrays and objects at any depth are compared.
            var a = JSONArray.Parse("[" + left + "]");
            var b = JSONArray.Parse("[" + right + "]");

            // Checked both ways: 1 and 1.0 match and key order doesn't matter, but 1 against 1.5,
            // different strings, different keys, and arrays of different lengths don't.
            Assert.Equal(expected, a.IsEquivalent(b));
            Assert.Equal(expected, b.IsEquivalent(a));
        }
    }
}

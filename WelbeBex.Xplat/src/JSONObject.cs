/*
 * Wraps a System.Json JsonObject behind typed getters and setters keyed by property name, along
 * with parsing, serialization and comparison by content. Every input path (string, bytes, file)
 * ends in Parse(string), which requires the root to be a JSON object and turns any failure into a
 * JSONException. Getters look up a name, return null when the lookup yields null, and otherwise
 * coerce the value through shared extension helpers. Setters convert through Extensions and
 * overwrite the key. Dumping serializes the wrapped object and post-processes the text, and
 * IsEquivalent compares two objects while ignoring key order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Json;
using System.Linq;
using System.Text;

namespace WelbeBex.Xplat
{
    public class JSONObject
    {
        /// <summary>
        /// Never null: the only constructor that sets it rejects null, and no member reassigns it.
        /// </summary>
        private JsonObject nativeObject;

        #region - Internal Construction -

        /// <summary>
        /// Adopts the given instance without copying, so later changes made through either
        /// reference show up in both.
        /// </summary>
        internal JSONObject(JsonObject nativeObject)
        {
            if (nativeObject == null)
                throw new JSONException("nativeObject can not be null.");

            this.nativeObject = nativeObject;
        }

        /// <summary>
        /// Starts from an empty object, which serializes as {}.
        /// </summary>
        public JSONObject() : this(new JsonObject()) { }

        #endregion

        #region - Parsing to and from JSON -

        public static JSONObject Parse(string jsonString)
        {
            try
            {
                // A valid document whose root is an array or a primitive fails the cast with
                // InvalidCastException, which is wrapped the same way as a syntax error; for
                // example "[1,2]" throws JSONException.
                return new JSONObject((JsonObject)JsonValue.Parse(jsonString));
            }
            catch (Exception ex)
            {
                throw new JSONException(ex);
            }
        }

        /// <summary>
        /// UTF-8 is the default for this overload and for the file overloads; each defers to its
        /// encoding-aware variant.
        /// </summary>
        public static JSONObject Parse(byte[] jsonData)
        {
            return Parse(jsonData, Encoding.UTF8);
        }

        public static JSONObject Parse(byte[] jsonData, Encoding encoding)
        {
            return Parse(jsonData.ToJSON(encoding));
        }

        public static JSONObject ReadFromFile(FileInfo file)
        {
            return ReadFromFile(file, Encoding.UTF8);
        }

        public static JSONObject ReadFromFile(FileInfo file, Encoding encoding)
        {
            // Errors from reading the file happen before Parse runs, so they are not wrapped; only
            // text that fails to parse becomes a JSONException.
            return Parse(file.ReadFromFile(encoding));
        }

        public static JSONObject ReadFromFile(string filePath)
        {
            return ReadFromFile(filePath, Encoding.UTF8);
        }

        public static JSONObject ReadFromFile(string filePath, Encoding encoding)
        {
            return ReadFromFile(new FileInfo(filePath), encoding);
        }

        #endregion

        #region - Reading -

        /// <summary>
        /// Builds a new list on each call, so changing the list does not touch the object.
        /// </summary>
        public IList<String> Names => nativeObject.Keys.ToList();

        public object Get(string name)
        {
            // Returns the underlying System.Json value itself, not a converted CLR value.
            return nativeObject.GetValueOrNull(name);
        }

        public JSONObject GetObject(string name)
        {
            // A null lookup result is returned as null rather than passed to the coercion helper;
            // the same pattern repeats in every scalar getter below.
            var jsonValue = nativeObject.GetValueOrNull(name);
            if (jsonValue == null)
                return null;
            return jsonValue.CoerceAsJSONObject();
        }

        public JSONArray GetArray(string name)
        {
            var jsonValue = nativeObject.GetValueOrNull(name);
            if (jsonValue == null)
                return null;
            return jsonValue.CoerceAsJSONArray();
        }

        public string GetString(string name)
        {
            var jsonValue = nativeObject.GetValueOrNull(name);
            if (jsonValue == null)
                return null;
            return jsonValue.CoerceAsString();
        }

        public bool? GetBool(string name)
        {
            var jsonValue = nativeObject.GetValueOrNull(name);
            if (jsonValue == null)
                return null;
            return (bool)jsonValue.CoerceAsBool();
        }

        public int? GetInt(string name)
        {
            var jsonValue = nativeObject.GetValueOrNull(name);
            if (jsonValue == null)
                return null;
            return (int)jsonValue.CoerceAsInt();
        }

        public long? GetLong(string name)
        {
            var jsonValue = nativeObject.GetValueOrNull(name);
            if (jsonValue == null)
                return null;
            return (long)jsonValue.CoerceAsLong();
        }

        public float? GetFloat(string name)
        {
            var jsonValue = nativeObject.GetValueOrNull(name);
            if (jsonValue == null)
                return null;
            return (float)jsonValue.CoerceAsFloat();
        }

        public double? GetDouble(string name)
        {
            var jsonValue = nativeObject.GetValueOrNull(name);
            if (jsonValue == null)
                return null;
            return (double)jsonValue.CoerceAsDouble();
        }


        public DateTimeOffset? GetDate(string name, JSONDateFormat format)
        {
            // The null-conditional skips coercion when the lookup yields null. Converting DateTime
            // to DateTimeOffset depends on Kind: a Utc value gets offset zero, while Local or
            // Unspecified values get the local machine's offset.
            DateTime? date = nativeObject.GetValueOrNull(name)?.CoerceAsDate(format);
            if (date == null)
                return null;
            return (DateTimeOffset)date;
        }

        public IReadOnlyList<JSONObject> GetArrayOfObjects(string name)
        {
            // The cast requires the stored value to be a JSON array; an object or primitive makes
            // it throw InvalidCastException instead of returning null.
            var array = (IEnumerable<JsonValue>)nativeObject.GetValueOrNull(name);
            if (array == null)
                return null;
            // Null elements stay as null entries, so the result keeps the JSON array's length and
            // order: [{...}, null] gives two entries, and the second is null.
            return array.Select((jsonValue) => jsonValue?.CoerceAsJSONObject()).ToList();
        }

        public IReadOnlyList<JSONArray> GetArrayOfArrays(string name)
        {
            var array = (IEnumerable<JsonValue>)nativeObject.GetValueOrNull(name);
            if (array == null)
                return null;
            return array.Select((jsonValue) => jsonValue?.CoerceAsJSONArray()).ToList();
        }

        public IReadOnlyList<string> GetArrayOfStrings(string name)
        {
            var array = (IEnumerable<JsonValue>)nativeObject.GetValueOrNull(name);
            if (array == null)
                return null;
            return array.Select((jsonValue) => jsonValue?.CoerceAsString()).ToList();
        }

        public IReadOnlyList<bool?> GetArrayOfBools(string name)
        {
            var array = (IEnumerable<JsonValue>)nativeObject.GetValueOrNull(name);
            if (array == null)
                return null;
            // The explicit bool? cast gives both branches of the conditional one type, so nulls
            // and coerced values can share one list.
            return array.Select((jsonValue) => jsonValue == null ? null : (bool?)jsonValue.CoerceAsBool()).ToList();
        }

        public IReadOnlyList<int?> GetArrayOfInts(string name)
        {
            var array = (IEnumerable<JsonValue>)nativeObject.GetValueOrNull(name);
            if (array == null)
                return null;
            return array.Select((jsonValue) => jsonValue == null ? null : (int?)jsonValue.CoerceAsInt()).ToList();
        }

        public IReadOnlyList<long?> GetArrayOfLongs(string name)
        {
            var array = (IEnumerable<JsonValue>)nativeObject.GetValueOrNull(name);
            if (array == null)
                return null;
            return array.Select((jsonValue) => jsonValue == null ? null : (long?)jsonValue.CoerceAsLong()).ToList();
        }

        public IReadOnlyList<float?> GetArrayOfFloats(string name)
        {
            var array = (IEnumerable<JsonValue>)nativeObject.GetValueOrNull(name);
            if (array == null)
                return null;
            return array.Select((jsonValue) => jsonValue == null ? null : (float?)jsonValue.CoerceAsFloat()).ToList();
        }

        public IReadOnlyList<double?> GetArrayOfDoubles(string name)
        {
            var array = (IEnumerable<JsonValue>)nativeObject.GetValueOrNull(name);
            if (array == null)
                return null;
            return array.Select((jsonValue) => jsonValue == null ? null : (double?)jsonValue.CoerceAsDouble()).ToList();
        }

        public IReadOnlyList<DateTimeOffset?> GetArrayOfDates(string name, JSONDateFormat format)
        {
            var array = (IEnumerable<JsonValue>)nativeObject.GetValueOrNull(name);
            if (array == null)
                return null;
            // Null elements, and dates the helper returns as null, both become null entries, which
            // keeps positions aligned with the JSON array.
            return array.Select((jsonValue) => 
            {
                DateTime? date = jsonValue?.CoerceAsDate(format);
                if (date == null)
                    return null;
                return (DateTimeOffset?)date;
            }).ToList();
        }

        #endregion

        #region - Writing -

        public void SetNull(string name)
        {
            // Stores a JSON null instead of removing the key, so the name still appears in Names.
            nativeObject[name] = null;
        }

        public void SetObject(string name, JSONObject value)
        {
            // The indexer adds or overwrites, so setting an existing name replaces its value; how
            // the value, or null, is converted is up to Extensions.ToNativeValue.
            nativeObject[name] = Extensions.ToNativeValue(value);
        }

        public void SetArray(string name, JSONArray value)
        {
            nativeObject[name] = Extensions.ToNativeValue(value);
        }

        public void SetString(string name, string value)
        {
            nativeObject[name] = Extensions.ToNativeValue(value);
        }

        public void SetBool(string name, bool? value)
        {
            nativeObject[name] = Extensions.ToNativeValue(value);
        }

        public void SetInt(string name, int? value)
        {
            nativeObject[name] = Extensions.ToNativeValue(value);
        }

        public void SetLong(string name, long? value)
        {
            nativeObject[name] = Extensions.ToNativeValue(value);
        }

        public void SetFloat(string name, float? value)
        {
            nativeObject[name] = Extensions.ToNativeValue(value);
        }

        public void SetDouble(string name, double? value)
        {
            nativeObject[name] = Extensions.ToNativeValue(value);
        }

        public void SetDate(string name, DateTimeOffset? value, JSONDateFormat format)
        {
            nativeObject[name] = Extensions.ToNativeValue(value, format);
        }

        public void SetArrayOfObjects(string name, IEnumerable<JSONObject> value)
        {
            // The whole sequence is converted and stored under the name in one assignment,
            // replacing any earlier value.
            nativeObject[name] = Extensions.ToNativeArray(value);
        }

        public void SetArrayOfArrays(string name, IEnumerable<JSONArray> value)
        {
            nativeObject[name] = Extensions.ToNativeArray(value);
        }

        public void SetArrayOfStrings(string name, IEnumerable<string> value)
        {
            nativeObject[name] = Extensions.ToNativeArray(value);
        }

        public void SetArrayOfBools(string name, IEnumerable<bool?> value)
        {
            nativeObject[name] = Extensions.ToNativeArray(value);
        }

        public void SetArrayOfInts(string name, IEnumerable<int?> value)
        {
            nativeObject[name] = Extensions.ToNativeArray(value);
        }

        public void SetArrayOfLongs(string name, IEnumerable<long?> value)
        {
            nativeObject[name] = Extensions.ToNativeArray(value);
        }

        public void SetArrayOfFloats(string name, IEnumerable<float?> value)
        {
            nativeObject[name] = Extensions.ToNativeArray(value);
        }

        public void SetArrayOfDoubles(string name, IEnumerable<double?> value)
        {
            nativeObject[name] = Extensions.ToNativeArray(value);
        }

        public void SetArrayOfDates(string name, IEnumerable<DateTimeOffset?> value, JSONDateFormat format)
        {
            nativeObject[name] = Extensions.ToNativeArray(value, format);
        }

        public void Remove(string name)
        {
            // Removing a name that is not present leaves the object unchanged.
            nativeObject.Remove(name);
        }

        public void Clear()
        {
            // Empties the wrapped object in place, so any JsonObject obtained through the implicit
            // conversion sees the change.
            nativeObject.Clear();
        }

        #endregion

        #region - Dumping -

        public string ToJSONString()
        {
            // System.Json produces the text and ProcessJSONString post-processes it; ToBytes and
            // both WriteToFile overloads go through here, so all of them share this output.
            return nativeObject.ToString().ProcessJSONString();
        }

        public byte[] ToBytes()
        {
            // Encoding.GetBytes emits no byte-order mark, so the result is bare UTF-8 text.
            return Encoding.UTF8.GetBytes(ToJSONString());
        }

        public void WriteToFile(string filePath)
        {
            WriteToFile(new FileInfo(filePath));
        }

        public void WriteToFile(FileInfo file)
        {
            // Writes through the FileInfo extension, which decides the file's encoding.
            file.WriteToFile(ToJSONString());
        }

        #endregion

        #region - Comparison -

        /// <summary>
        /// Key order is ignored, and each key's values must match by JSON type, recursively for
        /// nested objects and through JSONArray.IsEquivalent for arrays. Numbers compare as double,
        /// so 1 and 1.0 are equal: {"a":1,"b":[2]} matches {"b":[2],"a":1.0}. Different key counts
        /// or key sets return false.
        /// </summary>
        public bool IsEquivalent(JSONObject other)
        {
            var leftObj = this;
            var rightObj = other;

            // Case: both objects are null, so they are identical
            if (leftObj == null && rightObj == null)
            {
                return true;
            }
            // Case: Exactly one object is null, so they are definitely not identical
            if ((leftObj != null && rightObj == null) || (leftObj == null && rightObj != null))
            {
                return false;
            }
            // Case: check that both objects have the same number of objects and then see if the names are the same
            var leftNames = leftObj.Names;
            var rightNames = rightObj.Names;
            // Case: both objects have the same number of names, too, so do the checks
            if (leftNames.Count() == rightNames.Count())
            {
                // Equal counts plus SetEquals on these sets means both objects have the same keys,
                // whatever their order.
                var leftNameSet = new HashSet<string>(leftNames);
                var rightNameSet = new HashSet<string>(rightNames);
                // Case: Names are not unique and throw a wrench in our calculations
                if (leftNameSet.Count != leftNames.Count || rightNameSet.Count != rightNames.Count)
                {
                    return false;
                }
                else if (leftNameSet.SetEquals(rightNameSet))
                {
                    // Case: we loop each name and do each type check to see if it's identical in each object
                    foreach (var name in leftNames)
                    {
                        // Both sides hold this name at this point, because the key sets were just
                        // found equal.
                        var leftValue = leftObj.nativeObject.GetValue(name);
                        var rightValue = rightObj.nativeObject.GetValue(name);
                        // Case: both values are null, so skip it
                        if (leftValue == null && rightValue == null)
                        {
                            continue;
                        }
                        // Case: Exactly one value is null, so definitely not identical
                        else if ((leftValue != null && rightValue == null) || (leftValue == null && rightValue != null))
                        {
                            return false;
                        }
                        // Case: value types don't match, so definitely not identical
                        else if (leftValue.JsonType != rightValue.JsonType)
                        {
                            return false;
                        }
                        // Case: values both are non-null with matching value types, so let's branch and evaluate
                        switch (leftValue.JsonType)
                        {
                            case JsonType.Object:
                                var leftObjValue = leftObj.GetObject(name);
                                var rightObjValue = rightObj.GetObject(name);
                                // Case: do a recursive check here to see if the inner objects are identical
                                if (!leftObjValue.IsEquivalent(rightObjValue))
                                {
                                    return false;
                                }
                                break;
                            case JsonType.Array:
                                var leftArrayValue = leftObj.GetArray(name);
                                var rightArrayValue = rightObj.GetArray(name);
                                if (!leftArrayValue.IsEquivalent(rightArrayValue))
                                {
                                    return false;
                                }
                                break;
                            case JsonType.String:
                                if ((string)leftValue != (string)rightValue)
                                {
                                    return false;
                                }
                                break;
                            case JsonType.Boolean:
                                if ((bool)leftValue != (bool)rightValue)
                                {
                                    return false;
                                }
                                break;
                            case JsonType.Number:
                                // Numbers are compared after conversion to double, whatever
                                // integer or decimal form they were parsed from.
                                if ((double)leftValue != (double)rightValue)
                                {
                                    return false;
                                }
                                break;
                        }
                    }
                    return true;
                }
            }
            return false;
        }

        #endregion

        #region - Type-casting Operators to JsonObject -

        /// <summary>
        /// Hands out the wrapped instance itself, so edits made through the JsonObject change this
        /// JSONObject too; null maps to null.
        /// </summary>
        public static implicit operator JsonObject(JSONObject value)
        {
            if (value == null) return null;
            return value.nativeObject;
        }

        #endregion
    }
}

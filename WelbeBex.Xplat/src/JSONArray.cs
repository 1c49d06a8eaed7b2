using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Json;
using System.Linq;
using System.Text;

namespace WelbeBex.Xplat {
    /// <summary>
    /// Represents a JSON object that contains an ordered array of values.
    /// </summary>
    /// <remarks>
    /// Each type of values has a separate set of methods associated with it.For example, "Add" methods are used for adding objects to the collection, "As" methods are used for retrieving all the
    /// values at once, and so forth.
    /// This type also offers methods that enable performing operations on the entire collection of items at once so as to make it easier to read and write entire JSON objects at once, instead of
    /// reading and writing one property at a time.
    /// This type is a wrapper for the <see cref="JsonArray"/> type and it extends the functionality of the latter providing additional features which make it much more robust and easier to use.
    /// </remarks>
    public class JSONArray : IEnumerable<object> {
        /// <summary>
        /// Component that this instance wraps.
        /// </summary>
        internal JsonArray nativeArray;

        /// <summary>
        /// Count of items that the current instance contains.
        /// </summary>
        public int Count {
            // The wrapped array is never null, because the constructor rejects null and nothing
            // assigns it elsewhere.
            get { return nativeArray.Count; }
        }

        /// <summary>
        /// Initializes a new instance of this class from the specified <see cref="JsonArray"/> instance.
        /// </summary>
        /// <param name="nativeArray"><see cref="JsonArray"/> instance to initialize the new instance from.</param>
        /// <exception cref="JSONException">The specified <paramref name="nativeArray"/> is null.</exception>
        internal JSONArray (JsonArray nativeArray) {
            // Every member dereferences nativeArray without a check, so null is rejected here once
            // instead of failing later with a NullReferenceException.
            if(nativeArray == null) 
                throw new JSONException("nativeArray can not be null.");
            this.nativeArray = nativeArray;
        }

        /// <summary>
        /// Initializes a new instance of this class.
        /// </summary>
        public JSONArray () : this(new JsonArray()) { }

        /// <summary>
        /// Parses a JSON array from the specified JSON string.
        /// </summary>
        /// <param name="jsonString">JSON string to parse.</param>
        /// <returns>The <see cref="JSONArray"/> instance created from parsing the specified JSON string.</returns>
        public static JSONArray Parse (string jsonString) {
            // Any parse failure, including a top-level value that is not an array and so fails the
            // cast, is rethrown as JSONException so callers catch a single exception type.
            try { return new JSONArray((JsonArray) JsonArray.Parse(jsonString)); } catch(Exception e) { throw new JSONException(e); }
        }

        /// <summary>
        /// Parses a JSON array from the specified JSON data.
        /// </summary>
        /// <param name="jsonData">JSON data to parse.</param>
        /// <returns>The <see cref="JSONArray"/> instance created from parsing the specified JSON data.</returns>
        public static JSONArray Parse (byte[] jsonData) {
            // Byte input with no stated encoding is always read as UTF-8, matching what ToBytes
            // writes.
            return Parse(jsonData, Encoding.UTF8);
        }

        /// <summary>
        /// Parses a JSON array from the specified JSON data and encoding.
        /// </summary>
        /// <param name="jsonData">JSON data to parse.</param>
        /// <param name="encoding">JSON data <see cref="Encoding"/>.</param>
        /// <returns>the <see cref="JSONArray"/> instance created from parsing the specified JSON data.</returns>
        public static JSONArray Parse (byte[] jsonData, Encoding encoding) {
            // A null byte array is passed on to ToJSON; the outcome depends on that extension.
            return Parse(jsonData.ToJSON(encoding));
        }

        /// <summary>
        /// Reads the contents of the specified file path and parses it to a JSON object.
        /// </summary>
        /// <param name="filePath">Path of the file to read data from.</param>
        /// <returns>The <see cref="JSONArray"/> instance created from parsing the specified file contents.</returns>
        public static JSONArray ReadFromFile (string filePath) {
            // Files with no stated encoding are read as UTF-8.
            return ReadFromFile(filePath, Encoding.UTF8);
        }

        /// <summary>
        /// Reads the contents of the specified file path and parses it to a JSON object.
        /// </summary>
        /// <param name="filePath">Path of the file to read data from.</param>
        /// <param name="encoding">File <see cref="Encoding"/>.</param>
        /// <returns>The <see cref="JSONArray"/> instance created from parsing the specified file contents.</returns>
        public static JSONArray ReadFromFile (string filePath, Encoding encoding) {
            // Creating a FileInfo does not touch the disk, so a missing file only surfaces when
            // the contents are read.
            return ReadFromFile(new FileInfo(filePath), encoding);
        }

        /// <summary>
        /// Reads the contents of the specified file path and parses it to a JSON array.
        /// </summary>
        /// <param name="file">File to read data from.</param>
        /// <returns>The <see cref="JSONArray"/> instance created from parsing the specified file contents.</returns>
        public static JSONArray ReadFromFile (FileInfo file) {
            return ReadFromFile(file, Encoding.UTF8);
        }

        /// <summary>
        /// Reads the contents of the specified file path and parses it to a JSON array.
        /// </summary>
        /// <param name="file">File to read data from.</param>
        /// <param name="encoding">File <see cref="Encoding"/>.</param>
        /// <returns>The <see cref="JSONArray"/> instance created from parsing the specified file contents.</returns>
        public static JSONArray ReadFromFile (FileInfo file, Encoding encoding) {
            // Read errors come from ReadFromFile and are not wrapped, while parse errors are
            // rethrown as JSONException.
            return Parse(file.ReadFromFile(encoding));
        }

        /// <summary>
        /// Gets an item's value by its index.
        /// </summary>
        /// <param name="index">Index of the item to get.</param>
        /// <returns>Value of the item specified.</returns>
        /// <exception cref="IndexOutOfRangeException">Index is less than zero or equal/greater than count.</exception>
        public object this[int index] {
            // A null item gives null, as in the As methods.
            get { return nativeArray[index].CoerceAsAny(); }
        }

        /// <summary>
        /// Retrieves all the values from the current instance as <see cref="JSONObject"/>.
        /// </summary>
        /// <returns>A list of <see cref="JSONObject"/>s corresponding to the values found in the current instance.</returns>
        public IReadOnlyList<JSONObject> AsObjects () {
            // Each As method returns one entry per item, in order; a JSON null becomes a null
            // entry, so Count always matches.
            return nativeArray.Select(value => value?.CoerceAsJSONObject()).ToList();
        }

        /// <summary>
        /// Retrieves all the values from the current instance as <see cref="JSONArray"/>.
        /// </summary>
        /// <returns>A list of <see cref="JSONArray"/> corresponding to the values found in the current instance.</returns>
        public IReadOnlyList<JSONArray> AsArrays () {
            return nativeArray.Select(value => value?.CoerceAsJSONArray()).ToList();
        }

        /// <summary>
        /// Retrieves all the values from the current instance as <see cref="string"/>.
        /// </summary>
        /// <returns>A list of <see cref="string"/> corresponding to the values found in the current instance.</returns>
        public IReadOnlyList<string> AsStrings () {
            return nativeArray.Select(value => value?.CoerceAsString()).ToList();
        }

        /// <summary>
        /// Retrieves all the values from the current instance as <see cref="bool"/>.
        /// </summary>
        /// <returns>A list of <see cref="bool"/> corresponding to the values found in the current instance.</returns>
        public IReadOnlyList<bool?> AsBools () {
            return nativeArray.Select(value => value?.CoerceAsBool()).ToList();
        }

        /// <summary>
        /// Retrieves all the values from the current instance as <see cref="int"/>.
        /// </summary>
        /// <returns>A list of <see cref="int"/> corresponding to the values found in the current instance.</returns>
        public IReadOnlyList<int?> AsInts () {
            return nativeArray.Select(value => value?.CoerceAsInt()).ToList();
        }

        /// <summary>
        /// Retrieves all the values from the current instance as <see cref="long"/>.
        /// </summary>
        /// <returns>A list of <see cref="long"/> corresponding to the values found in the current instance.</returns>
        public IReadOnlyList<long?> AsLongs () {
            return nativeArray.Select(value => value?.CoerceAsLong()).ToList();
        }

        /// <summary>
        /// Retrieves all the values from the current instance as <see cref="float"/>.
        /// </summary>
        /// <returns>A list of <see cref="float"/> corresponding to the values found in the current instance.</returns>
        public IReadOnlyList<float?> AsFloats () {
            return nativeArray.Select(value => value?.CoerceAsFloat()).ToList();
        }

        /// <summary>
        /// Retrieves all the values from the current instance as <see cref="double"/>.
        /// </summary>
        /// <returns>A list of <see cref="double"/> corresponding to the values found in the current instance.</returns>
        public IReadOnlyList<double?> AsDoubles () {
            return nativeArray.Select(value => value?.CoerceAsDouble()).ToList();
        }

        /// <summary>
        /// Retrieves all the values from the current instance as <see cref="DateTimeOffset"/>.
        /// </summary>
        /// <param name="format">The <see cref="JSONDateFormat"/> that the dates are formatted with.
        /// Be sure to specify the right format containing time zone and milliseconds if needed.
        /// If you mix formats you might get unexpected results.
        /// </param>
        /// <returns>A list of <see cref="DateTimeOffset"/> corresponding to the values found in the current instance.</returns>
        public IReadOnlyList<DateTimeOffset?> AsDates (JSONDateFormat format) {
            // The cast lets the null-conditional produce a nullable; a date in a different format
            // is read with the given format regardless.
            return nativeArray.Select(value => (DateTimeOffset?) value?.CoerceAsDate(format)).ToList();
        }

        /// <summary>
        /// Adds a JSON value to the current array.
        /// </summary>
        /// <param name="value"><see cref="JsonValue"/> to add.</param>
        /// <param name="index">Index in which to add the value. Use a null value to add to the end. Default value is null.</param>
        private void Add (JsonValue value, int? index = null) {
            // Appending is done as Insert at Count, so both paths share one call; an index outside
            // 0..Count throws from JsonArray.
            if(!index.HasValue) nativeArray.Insert(nativeArray.Count, value);
            else nativeArray.Insert(index.Value, value);
        }

        /// <summary>
        /// Adds a null value to the current array.
        /// </summary>
        /// <param name="index">Index in which to add the value. Use a null value to add to the end. Default value is null.</param>
        public void AddNull (int? index = null) {
            // Null is stored as a null JsonValue, which the As methods and IsEquivalent treat as a
            // null item.
            Add(null, index);
        }

        /// <summary>
        /// Adds a <see cref="JSONObject"/> value to the current array.
        /// </summary>
        /// <param name="value"><see cref="JSONObject"/> value to add.</param>
        /// <param name="index">Index in which to add the value. Use a null value to add to the end. Default value is null.</param>
        public void AddObject (JSONObject value, int? index = null) {
            // A null argument adds a null item rather than throwing.
            Add(value != null ? value.ToNativeValue(null) : null, index);
        }

        /// <summary>
        /// Adds a JSONArray value to the current array.
        /// </summary>
        /// <param name="value"><see cref="JSONArray"/> value to add.</param>
        /// <param name="index">Index in which to add the value. Use a null value to add to the end. Default value is null.</param>
        public void AddArray (JSONArray value, int? index = null) {
            Add(value != null ? value.ToNativeValue(null) : null, index);
        }

        /// <summary>
        /// Adds a string value to the current array.
        /// </summary>
        /// <param name="value">String value to add.</param>
        /// <param name="index">Index in which to add the value. Use a null value to add to the end. Default value is null.</param>
        public void AddString (string value, int? index = null) {
            Add(value != null ? value.ToNativeValue(null) : null, index);
        }

        /// <summary>
        /// Adds a bool value to the current array.
        /// </summary>
        /// <param name="value">Bool value to add.</param>
        /// <param name="index">Index in which to add the value. Use a null value to add to the end. Default value is null.</param>
        public void AddBool (bool? value, int? index = null) {
            // A null bool? adds a JSON null, not false.
            Add(value != null ? value.Value.ToNativeValue(null) : null, index);
        }

        /// <summary>
        /// Adds an int value to the current array.
        /// </summary>
        /// <param name="value">Int value to add.</param>
        /// <param name="index">Index in which to add the value. Use a null value to add to the end. Default value is null.</param>
        public void AddInt (int? value, int? index = null) {
            Add(value != null ? value.Value.ToNativeValue(null) : null, index);
        }

        /// <summary>
        /// Adds a long value to the current array.
        /// </summary>
        /// <param name="value">Long value to add.</param>
        /// <param name="index">Index in which to add the value. Use a null value to add to the end. Default value is null.</param>
        public void AddLong (long? value, int? index = null) {
            Add(value != null ? value.Value.ToNativeValue(null) : null, index);
        }

        /// <summary>
        /// Adds a float value to the current array.
        /// </summary>
        /// <param name="value">Float value to add.</param>
        /// <param name="index">Index in which to add the value. Use a null value to add to the end. Default value is null.</param>
        public void AddFloat (float? value, int? index = null) {
            Add(value != null ? value.Value.ToNativeValue(null) : null, index);
        }

        /// <summary>
        /// Adds a double value to the current array.
        /// </summary>
        /// <param name="value">Double value to add.</param>
        /// <param name="index">Index in which to add the value. Use a null value to add to the end. Default value is null.</param>
        public void AddDouble (double? value, int? index = null) {
            Add(value != null ? value.Value.ToNativeValue(null) : null, index);
        }

        /// <summary>
        /// Adds a <see cref="DateTimeOffset"/> value to the current array.
        /// </summary>
        /// <param name="value"><see cref="DateTimeOffset"/> value to add.</param>
        /// <param name="format"><see cref="JSONDateFormat"/> to serialize the date with.</param>
        /// <param name="index">Index in which to add the value. Use a null value to add to the end. Default value is null.</param>
        public void AddDate (DateTimeOffset? value, JSONDateFormat format, int? index = null) {
            // The same format must be passed to AsDates to read the value back as a date.
            Add(value != null ? value.Value.ToNativeValue(format) : null, index);
        }

        /// <summary>
        /// Removes the value at the specified index.
        /// </summary>
        /// <param name="index">Index of the value to remove.</param>
        /// <exception cref="IndexOutOfRangeException">Index is less than zero or equal/greater than count.</exception>
        public void Remove (int index) {
            nativeArray.RemoveAt(index);
        }

        /// <summary>
        /// Removes all the values.
        /// </summary>
        public void Clear () {
            nativeArray.Clear();
        }

        /// <summary>
        /// Serializes the current JSON array to a JSON string.
        /// </summary>
        /// <returns>JSON string result from serializing the current instance.</returns>
        public string ToJSONString () {
            // The native output goes through ProcessJSONString, so ToJSONString may differ from
            // nativeArray.ToString().
            return nativeArray.ToString().ProcessJSONString();
        }

        /// <summary>
        /// Serializes the current JSON array to JSON data.
        /// </summary>
        /// <returns>JSON data result from serializing the current instance.</returns>
        public byte[] ToBytes () {
            // Output bytes are always UTF-8, whatever encoding was used to read the data.
            return Encoding.UTF8.GetBytes(ToJSONString());
        }

        /// <summary>
        /// Serializes the current JSON array to JSON text data and writes it to the specified file. The file is truncated.
        /// </summary>
        /// <param name="filePath">Path of the file to write the serialized JSON object.</param>
        public void WriteToFile (string filePath) {
            // A relative path resolves against the current working directory when written.
            WriteToFile(new FileInfo(filePath));
        }

        /// <summary>
        /// Serializes the current JSON array to JSON text data and writes it to the specified file. The file is truncated.
        /// </summary>
        /// <param name="file">File to write the serialized JSON object to.</param>
        public void WriteToFile (FileInfo file) {
            file.WriteToFile(ToJSONString());
        }

        /// <summary>
        /// Compares the current instance against another instance of JSONArray to see if they are equivalent.
        /// </summary>
        /// <param name="other">Other instance to compare the current instance to.</param>
        /// <returns>True if the instances are equivalent, otherwise False.</returns>
        public bool IsEquivalent (JSONArray other) {
            // The receiver is never null in an instance call, so only b can be null in the checks
            // below.
            JSONArray a = this, b = other;

            if (a == null && b == null) return true;
            else if (a != null && b == null || a == null && b != null) return false;

            // Both sides are copied into lists so their counts can be compared before any
            // item-by-item work.
            var itemsA = new List<object>();
            var itemsB = new List<object>();

            foreach (object innerValA in a) itemsA.Add(innerValA);
            foreach (object innerValB in b) itemsB.Add(innerValB);

            if (itemsA.Count != itemsB.Count) return false;

            for (var i = 0; i < itemsA.Count; i++) {
                object innerValA = itemsA[i], innerValB = itemsB[i];

                // Items must have the same runtime type; null matches only null. Objects and
                // arrays are compared recursively, and other values by value, e.g. strings "a"
                // and "b" differ.
                if (innerValA?.GetType() != innerValB?.GetType()) return false;
                else if (innerValA is JSONObject) {
                    if (!((JSONObject) innerValA).IsEquivalent((JSONObject) innerValB)) return false;
                } else if (innerValA is JSONArray) {
                    if (!((JSONArray) innerValA).IsEquivalent((JSONArray) innerValB)) return false;
                } else if (!Equals(innerValA, innerValB)) return false;
            }

            return true;
        }

        /// <summary>
        /// Enumerates all the values.
        /// </summary>
        /// <returns>An enumerator that allows for iterating through all the values.</returns>
        IEnumerator IEnumerable.GetEnumerator () {
            // The non-generic and generic enumerators both yield the coerced value, so the two
            // kinds of foreach see the same items.
            foreach (JsonValue innerVal in nativeArray)
                yield return innerVal.CoerceAsAny();
        }

        /// <summary>
        /// Enumerates all the values.
        /// </summary>
        /// <returns>An enumerator that allows for iterating through all the values.</returns>
        IEnumerator<object> IEnumerable<object>.GetEnumerator () {
            foreach (JsonValue innerVal in nativeArray)
                yield return innerVal.CoerceAsAny();
        }

        /// <summary>
        /// A null wrapper converts to a null JsonArray instead of throwing.
        /// </summary>
        public static implicit operator JsonArray(JSONArray value) {
            return value?.nativeArray;
        }
    }
}

using System.Json;

namespace WelbeBex.Xplat {
    /// <summary>
    /// Helpers that treat a JSON null the same as a missing key.
    /// </summary>
    internal static class NativeJSONObjectExtensions {
        public static JsonValue GetValueOrNull (this JsonObject obj, string name) {
            // A property that is present but JSON null is already read as null by System.Json, so
            // callers need only one null check.
            return obj.GetValue(name);
        }
    }
}

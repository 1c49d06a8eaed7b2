using System;

namespace WelbeBex.Xplat {
    /// <summary>
    /// Thrown when an invalid JSON operation is performed.
    /// </summary>
    public class JSONException : FormatException {

        /// <summary>
        /// Initializes a new instance of the <b>JSONException</b> class with a specified error message, a specified property name, and a reference to the inner exception that is the cause
        /// of this exception.
        /// </summary>
        /// <param name="message">A message that describes the error.</param>
        /// <param name="propertyName">The name of the property that caused this exception.</param>
        /// <param name="innerException">The exception that is the cause of the current exception, or a null reference (Nothing in Visual Basic) if no inner exception is specified.</param>
        public JSONException (string message, string propertyName, Exception innerException) : base(message + (propertyName != null ? " Property name: " + propertyName : ""), innerException) { }

        /// <summary>
        /// Initializes a new instance of the <b>JSONException</b> class with a specified error message and a specified property name.
        /// </summary>
        /// <param name="message">A message that describes the error.</param>
        /// <param name="propertyName">The name of the property that caused this exception.</param>
        public JSONException (string message, string propertyName) : this(message, propertyName, null) { }

        /// <summary>
        /// Initializes a new instance of the <b>JSONException</b> class with a specified inner exception.
        /// </summary>
        /// <param name="innerException">The exception that is the cause of the current exception, or a null reference (Nothing in Visual Basic) if no inner exception is specified.</param>
        public JSONException (Exception innerException) : this(innerException.Message, null, innerException) { }

        /// <summary>
        /// Initializes a new instance of the <b>JSONException</b> class with a specified error message and a reference to the inner exception that is the cause of
        /// this exception.
        /// </summary>
        /// <param name="propertyName">The name of the property that caused this exception.</param>
        /// <param name="innerException">The exception that is the cause of the current exception, or a null reference (Nothing in Visual Basic) if no inner exception is specified.</param>
        public JSONException (string propertyName, Exception innerException) : this(innerException.Message, propertyName, innerException) { }

        /// <summary>
        /// Initializes a new instance of the <b>JSONException</b> class with a specified error message.
        /// </summary>
        /// <param name="message">A message that describes the error.</param>
        public JSONException (string message) : this(message, null, null) { }
    }
}

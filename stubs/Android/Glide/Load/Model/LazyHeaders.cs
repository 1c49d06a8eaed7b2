// Replacement for Glide's Bumptech.Glide.Load.Model.LazyHeaders: request headers built by name and value.
using System.Collections.Generic;

namespace Bumptech.Glide.Load.Model
{
    public class LazyHeaders : Java.Lang.Object
    {
        public class Builder : Java.Lang.Object
        {
            private readonly Dictionary<string, string> headers = new Dictionary<string, string>();

            public Builder AddHeader(string key, string value)
            {
                // A repeated key replaces its value here, where Glide keeps every value added for
                // a header.
                headers[key] = value;
                return this;
            }

            public LazyHeaders Build()
            {
                return new LazyHeaders(new Dictionary<string, string>(headers));
            }
        }

        private LazyHeaders(IDictionary<string, string> headers)
        {
            Headers = headers;
        }

        internal IDictionary<string, string> Headers { get; }
    }
}

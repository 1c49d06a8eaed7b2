/*
 * Holds the outcome of one HTTP exchange: status code, headers, body bytes and an optional error.
 * The constructor rejects null headers or body, so only Error may be null, and the private setters
 * keep the values fixed outside the class.
 */
using System;

namespace WelbeBex.Xplat.HTTP
{
    public class HTTPExecutorResult
    {
        public int StatusCode { get; private set; }
        public HTTPHeaderCollection Headers { get; private set; }
        public byte[] Body { get; private set; }
        public HTTPError Error { get; private set; }

        public HTTPExecutorResult(int statusCode, HTTPHeaderCollection headers, byte[] body, HTTPError error)
        {
            if (headers == null)
                throw new ArgumentNullException("headers");
            if (body == null)
                throw new ArgumentNullException("body");

            this.StatusCode = statusCode;
            this.Headers = headers;
            this.Body = body;
            this.Error = error;
        }
    }
}

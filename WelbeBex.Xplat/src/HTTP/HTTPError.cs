/*
 * Exception for HTTP failures that carries a message and an integer code, which defaults to -1
 * when no code is given.
 */
using System;

namespace WelbeBex.Xplat.HTTP
{
    public class HTTPError : Exception
    {
        public const string DefaultMessage = "Unknown error";

        public int Code { get; private set; }

        public HTTPError(string message = DefaultMessage, int code = -1) : base(message)
        {
            this.Code = code;
        }
    }
}

/*
 * Proxy that routes every destination through a single plain-http proxy built from Host and Port,
 * never bypassing any host. Credentials are only stored for whatever reads them through IWebProxy.
 */
using System;
using System.Net;

namespace WelbeBex.Xplat.HTTP
{
    public class HTTPProxy: IWebProxy
    {
        ICredentials credentials;

        public string Host { get; set; }
        public int Port { get; set; }

        public HTTPProxy(string host, int port)
        {
            this.Host = host;
            this.Port = port;
        }

        Uri IWebProxy.GetProxy(Uri destination)
        {
            // The URI is rebuilt on each call and ignores destination, so changes to Host or Port
            // apply from the next call on.
            return new Uri("http://" + Host + ":" + Port);
        }

        bool IWebProxy.IsBypassed(Uri host)
        {
            return false;
        }

        ICredentials IWebProxy.Credentials {
            get {
                return credentials;
            }
            set {
                credentials = value;
            }
        }
    }
}

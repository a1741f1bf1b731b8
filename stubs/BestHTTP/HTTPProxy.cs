// Stand-in for the BestHTTP library: an HTTP proxy that requests and web sockets go through.
using System;
using System.Net;
using BestHTTP.Authentication;

namespace BestHTTP
{
    public sealed class HTTPProxy
    {
        public HTTPProxy(Uri address, Credentials credentials, bool isTransparent)
        {
            Address = address;
            Credentials = credentials;
            IsTransparent = isTransparent;
        }

        public Uri Address { get; set; }

        public Credentials Credentials { get; set; }

        public bool IsTransparent { get; set; }

        internal IWebProxy CreateWebProxy()
        {
            return new WebProxy(Address);
        }

        /// <summary>Identifies the proxy settings (HTTPManager keeps one client per proxy).</summary>
        internal string Key
        {
            get
            {
                return Convert.ToString(Address);
            }
        }
    }
}

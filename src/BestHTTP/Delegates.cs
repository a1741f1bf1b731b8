using System.Collections.Generic;

namespace BestHTTP
{
    internal delegate void HTTPConnectionRecycledDelegate(ConnectionBase conn);

    /// <summary>
    /// One header name arrives with all of its values in a single list.
    /// </summary>
    public delegate void OnHeaderEnumerationDelegate(string header, List<string> values);

    /// <summary>
    /// Download counts are int, so a length above int.MaxValue (about 2 GB) cannot be reported.
    /// </summary>
    public delegate void OnDownloadProgressDelegate(HTTPRequest originalRequest, int downloaded, int downloadLength);

    /// <summary>
    /// Upload counts are long, unlike the int counts of download progress.
    /// </summary>
    public delegate void OnUploadProgressDelegate(HTTPRequest originalRequest, long uploaded, long uploadLength);

    /// <summary>
    /// Called by the plugin just before sending the request's header to the server in string format. This is the place where a cookie monster would do his job.
    /// </summary>
    /// <param name="req">Request's headers will be enumerated.</param>
    public delegate void OnBeforeHeaderSendDelegate(HTTPRequest req);

    /// <summary>
    /// If the response is a redirect and the original request was GET, or the status-code is 303 (See Other), then the redirected request must have method set to GET
    /// http://www.w3.org/Protocols/rfc2616/rfc2616-sec10.html
    /// </summary>
    public delegate bool OnBeforeRedirectionDelegate(HTTPRequest originalRequest, HTTPResponse response, System.Uri redirectUri);
    public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);
}

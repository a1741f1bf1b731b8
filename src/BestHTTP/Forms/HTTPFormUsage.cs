namespace BestHTTP.Forms
{
    /// <summary>
    /// The HTTPFormUsage enum specify an algorithm that the plugin must uses when it create a form for a specified request.
    /// </summary>
    public enum HTTPFormUsage
    {
        /// <summary>
        /// This is the defualt, the plugin will uses the Multipart form (http://www.ietf.org/rfc/rfc2388.txt) when the request has any UploadStream, otherwise it will uses the UrlEncoded.
        /// </summary>
        Automatic,

        /// <summary>
        /// This setting will force the plugin to uses the UrlEncoded mode. In this mode the values will be uses to create a query string and then this string is sent to the server.
        /// </summary>
        UrlEncoded,

        /// <summary>
        /// This setting will force the plugin to uses the Multipart mode. In this mode the content consists of a series of parts. 
        /// Each of the parts is composed of the current multipart boundary, a CrLf sequence, a part specific header, a CrLf sequence and the value of the field.
        /// </summary>
        Multipart,

        /// <summary>
        /// This setting will force the plugin to use the Unity's WWWForm class to handle http posts.
        /// </summary>
        Unity
    }
}

// Stand-in for the BestHTTP library: the answer of an HTTPRequest.
using System.Text;

namespace BestHTTP
{
    public class HTTPResponse
    {
        string _dataAsText;

        internal HTTPResponse(int statusCode, string message, byte[] data)
        {
            StatusCode = statusCode;
            Message = message;
            Data = data;
        }

        /// <summary>The HTTP status code.</summary>
        public int StatusCode { get; private set; }

        /// <summary>The reason phrase of the status line.</summary>
        public string Message { get; private set; }

        /// <summary>2xx, or 304 Not Modified.</summary>
        public bool IsSuccess
        {
            get { return (StatusCode >= 200 && StatusCode < 300) || StatusCode == 304; }
        }

        /// <summary>The body, decoded.</summary>
        public byte[] Data { get; private set; }

        /// <summary>The body as UTF-8 text.</summary>
        public string DataAsText
        {
            get
            {
                if (Data == null)
                    return string.Empty;
                if (_dataAsText == null)
                    _dataAsText = Encoding.UTF8.GetString(Data);
                return _dataAsText;
            }
        }
    }
}

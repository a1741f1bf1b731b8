// Stand-in for the BestHTTP library: the states an HTTPRequest goes through.
namespace BestHTTP
{
    public enum HTTPRequestStates
    {
        /// <summary>Not sent yet.</summary>
        Initial,
        /// <summary>Send was called.</summary>
        Queued,
        /// <summary>The background task is running the request.</summary>
        Processing,
        /// <summary>An answer arrived (any status code); Response holds it.</summary>
        Finished,
        /// <summary>The request failed; Exception holds why and Response is null.</summary>
        Error,
        /// <summary>Abort was called before the answer arrived.</summary>
        Aborted,
        /// <summary>No connection within ConnectTimeout.</summary>
        ConnectionTimedOut,
        /// <summary>No complete answer within Timeout.</summary>
        TimedOut
    }
}

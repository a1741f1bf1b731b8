// Stand-in for the BestHTTP library: an HTTP request run with HttpClient on a background task; its
// callback reaches the game on the engine's main loop.
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using BestHTTP.Forms;

namespace BestHTTP
{
    public sealed class HTTPRequest : IDisposable
    {
        internal static readonly HttpRequestOptionsKey<HTTPRequest> OptionKey = new HttpRequestOptionsKey<HTTPRequest>("BestHTTP.HTTPRequest");

        readonly object _lock = new object();
        HTTPFormBase _fields;
        CancellationTokenSource _abort;
        volatile HTTPRequestStates _state;

        public HTTPRequest(Uri uri, OnRequestFinishedDelegate callback)
            : this(uri, HTTPMethods.Get, callback)
        {
        }

        public HTTPRequest(Uri uri, HTTPMethods methodType, OnRequestFinishedDelegate callback)
        {
            Uri = uri;
            MethodType = methodType;
            Callback = callback;
            Timeout = TimeSpan.FromSeconds(60);
            ConnectTimeout = TimeSpan.FromSeconds(20);
            Proxy = HTTPManager.Proxy;
            _state = HTTPRequestStates.Initial;
        }

        public Uri Uri { get; private set; }

        public HTTPMethods MethodType { get; private set; }

        /// <summary>Called on the main thread when the request ends (response null unless Finished).</summary>
        public OnRequestFinishedDelegate Callback { get; set; }

        /// <summary>Time for the whole request, from Send to the last byte of the answer.</summary>
        public TimeSpan Timeout { get; set; }

        /// <summary>Time for opening the TCP connection.</summary>
        public TimeSpan ConnectTimeout { get; set; }

        /// <summary>Defaults to HTTPManager.Proxy when the request is made.</summary>
        public HTTPProxy Proxy { get; set; }

        public HTTPRequestStates State
        {
            get { return _state; }
            private set { _state = value; }
        }

        /// <summary>The answer once the request is Finished; otherwise null.</summary>
        public HTTPResponse Response { get; internal set; }

        /// <summary>Why the request ended in Error or ConnectionTimedOut.</summary>
        public Exception Exception { get; internal set; }

        /// <summary>Set by HTTPManager's connect step when ConnectTimeout ran out.</summary>
        internal bool ConnectTimedOut { get; set; }

        public void AddField(string fieldName, string value)
        {
            if (_fields == null)
                _fields = new HTTPFormBase();
            _fields.AddField(fieldName, value);
        }

        /// <summary>The fields added so far, or null if none.</summary>
        public HTTPFormBase GetFields()
        {
            return _fields;
        }

        public HTTPRequest Send()
        {
            CancellationTokenSource abort;
            lock (_lock)
            {
                if (State != HTTPRequestStates.Initial)
                    return this;
                State = HTTPRequestStates.Queued;
                abort = new CancellationTokenSource();
                _abort = abort;
            }
            UnityEngine.EngineHost.OutsideWorkBegins();
            // The request runs on a pool task through the HttpClient that HTTPManager.GetClient
            // keeps for its proxy, unlike BestHTTP, which sends over connections of its own;
            // EngineHost's outside-work count is raised here and lowered in RunAsync just before
            // the callback is queued.
            Task.Run(() => RunAsync(abort));
            return this;
        }

        /// <summary>Stops a request in flight; its callback then gets State Aborted and no response.</summary>
        public void Abort()
        {
            lock (_lock)
            {
                if (State == HTTPRequestStates.Initial)
                {
                    State = HTTPRequestStates.Aborted;
                    return;
                }
                if (_abort != null)
                    _abort.Cancel();
            }
        }

        /// <summary>Aborts the request if it is still running and lets go of the answer.</summary>
        public void Dispose()
        {
            Abort();
            Response = null;
        }

        async Task RunAsync(CancellationTokenSource abort)
        {
            HTTPResponse response = null;
            Exception error = null;
            HTTPRequestStates end;
            using (CancellationTokenSource timeout = new CancellationTokenSource())
            using (CancellationTokenSource linked = CancellationTokenSource.CreateLinkedTokenSource(timeout.Token, abort.Token))
            {
                if (Timeout > TimeSpan.Zero)
                    timeout.CancelAfter(Timeout);
                try
                {
                    State = HTTPRequestStates.Processing;
                    using (HttpRequestMessage message = new HttpRequestMessage(ToHttpMethod(MethodType), Uri))
                    {
                        message.Options.Set(OptionKey, this);
                        if (_fields != null)
                            message.Content = _fields.CreateContent();
                        using (HttpResponseMessage answer = await HTTPManager.GetClient(Proxy)
                            .SendAsync(message, HttpCompletionOption.ResponseHeadersRead, linked.Token).ConfigureAwait(false))
                        {
                            byte[] data = await answer.Content.ReadAsByteArrayAsync(linked.Token).ConfigureAwait(false);
                            response = new HTTPResponse((int)answer.StatusCode, answer.ReasonPhrase, data);
                        }
                    }
                    end = HTTPRequestStates.Finished;
                }
                catch (Exception) when (abort.IsCancellationRequested)
                {
                    end = HTTPRequestStates.Aborted;
                }
                catch (Exception e) when (ConnectTimedOut)
                {
                    end = HTTPRequestStates.ConnectionTimedOut;
                    error = e;
                }
                catch (Exception) when (timeout.IsCancellationRequested)
                {
                    end = HTTPRequestStates.TimedOut;
                }
                catch (Exception e)
                {
                    end = HTTPRequestStates.Error;
                    error = e;
                }
            }

            lock (_lock)
            {
                _abort = null;
                Response = response;
                Exception = error;
                State = end;
            }
            abort.Dispose();

            UnityEngine.EngineHost.OutsideWorkEnds();
            UnityEngine.EngineHost.RunOnMainThread(() =>
            {
                OnRequestFinishedDelegate callback = Callback;
                if (callback != null)
                    callback(this, response);
            });
        }

        static HttpMethod ToHttpMethod(HTTPMethods method)
        {
            switch (method)
            {
                case HTTPMethods.Head: return HttpMethod.Head;
                case HTTPMethods.Post: return HttpMethod.Post;
                case HTTPMethods.Put: return HttpMethod.Put;
                case HTTPMethods.Delete: return HttpMethod.Delete;
                case HTTPMethods.Patch: return HttpMethod.Patch;
                default: return HttpMethod.Get;
            }
        }
    }
}

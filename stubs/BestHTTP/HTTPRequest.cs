// Stand-in for BestHTTP (BestHTTP library): there is no network in this build. Send() completes the
// request at once in the Error state, with an Exception saying so and no response, and runs its callback.
using System;

namespace BestHTTP
{
    public enum HTTPMethods
    {
        Post
    }

    public enum HTTPRequestStates
    {
        Initial,
        Finished,
        Error,
        Aborted,
        ConnectionTimedOut,
        TimedOut
    }

    public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);

    public class HTTPRequest
    {
        private readonly Uri uri;
        private readonly HTTPMethods methodType;
        private readonly OnRequestFinishedDelegate callback;

        public HTTPRequest(Uri uri, HTTPMethods methodType, OnRequestFinishedDelegate callback)
        {
            this.uri = uri;
            this.methodType = methodType;
            this.callback = callback;
            this.State = HTTPRequestStates.Initial;
            this.ConnectTimeout = TimeSpan.FromSeconds(20);
            this.Timeout = TimeSpan.FromSeconds(60);
        }

        public HTTPRequestStates State { get; private set; }

        public Exception Exception { get; private set; }

        public TimeSpan ConnectTimeout { get; set; }

        public TimeSpan Timeout { get; set; }

        public byte[] RawData { get; set; }

        public HTTPRequest Send()
        {
            this.State = HTTPRequestStates.Error;
            this.Exception = new InvalidOperationException("No network in this build: " + this.methodType + " " + this.uri + " was not sent");
            if (this.callback != null)
            {
                this.callback(this, null);
            }

            return this;
        }
    }

    public class HTTPResponse
    {
        public string DataAsText { get; private set; }
    }
}

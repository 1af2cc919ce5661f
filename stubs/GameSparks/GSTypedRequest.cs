// Stand-in for the GameSparks SDK's typed request and response base classes; the in-process Backend answers.
using System;

namespace GameSparks.Core
{
    public abstract class GSTypedRequest<TRequest, TResponse> where TResponse : GSTypedResponse
    {
        protected GSData request = new GSData();

        protected GSTypedRequest(string requestType)
        {
            request.AddString("@class", "." + requestType);
        }

        protected abstract GSTypedResponse BuildResponse(GSObject response);

        public void Send(Action<TResponse> callback)
        {
            Send(callback, 0);
        }

        // Answered by the platform component after a round trip; the timeout is never reached in-process.
        public void Send(Action<TResponse> callback, int timeoutSeconds)
        {
            string json = request.JSON;
            GS.Enqueue(() =>
            {
                TResponse response = (TResponse)BuildResponse(Backend.Handle(json));
                if (callback != null)
                    callback(response);
            });
        }
    }

    public class GSTypedResponse
    {
        protected GSData response;

        public GSTypedResponse(GSData response)
        {
            this.response = response;
        }

        public GSData Errors
        {
            get { return response.GetGSData("error"); }
        }

        public bool HasErrors
        {
            get { return Errors != null; }
        }

        public string JSONString
        {
            get { return response.JSON; }
        }

        public GSData ScriptData
        {
            get { return response.GetGSData("scriptData"); }
        }
    }
}

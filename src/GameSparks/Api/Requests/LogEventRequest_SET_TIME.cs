/*
 * Builds a LogEventRequest for the SET_TIME event, which carries only its event key and no other
 * attributes, and reads the reply as a LogEventResponse.
 */
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Core;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_SET_TIME : GSTypedRequest<LogEventRequest_SET_TIME, LogEventResponse>
	{
		public LogEventRequest_SET_TIME() : base("LogEventRequest"){
			request.AddString("eventKey", "SET_TIME");
		}

		override protected GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
	}
}

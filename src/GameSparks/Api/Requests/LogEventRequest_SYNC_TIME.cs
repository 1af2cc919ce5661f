/*
 * Builds a LogEventRequest for the SYNC_TIME event, which carries one PARAMETER string, and reads
 * the reply as a plain LogEventResponse.
 */
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Core;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_SYNC_TIME : GSTypedRequest<LogEventRequest_SYNC_TIME, LogEventResponse>
	{
		public LogEventRequest_SYNC_TIME() : base("LogEventRequest"){
			request.AddString("eventKey", "SYNC_TIME");
		}

		override protected GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
		
		/// <summary>
		/// Adds PARAMETER and returns the same request for chaining.
		/// </summary>
		public LogEventRequest_SYNC_TIME Set_PARAMETER( string value )
		{
			request.AddString("PARAMETER", value);
			return this;
		}
	}
}

/*
 * Builds a LogEventRequest for the SEND_PUSH event, which carries a nested TARGET_IDS object and a
 * TEXT string and reads its reply as a LogEventResponse.
 */
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Core;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_SEND_PUSH : GSTypedRequest<LogEventRequest_SEND_PUSH, LogEventResponse>
	{
		public LogEventRequest_SEND_PUSH() : base("LogEventRequest"){
			request.AddString("eventKey", "SEND_PUSH");
		}

		override protected GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
		
		/// <summary>
		/// Each setter returns the same request, so both attributes can be set in one chain before
		/// sending.
		/// </summary>
		public LogEventRequest_SEND_PUSH Set_TARGET_IDS( GSData value )
		{
			request.AddObject("TARGET_IDS", value);
			return this;
		}
		
		public LogEventRequest_SEND_PUSH Set_TEXT( string value )
		{
			request.AddString("TEXT", value);
			return this;
		}
	}
}

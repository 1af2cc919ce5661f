/*
 * Builds a LogEventRequest for the SET_PLAYER_LANGUAGE event, and reads the reply as a plain
 * LogEventResponse.
 */
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Core;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_SET_PLAYER_LANGUAGE : GSTypedRequest<LogEventRequest_SET_PLAYER_LANGUAGE, LogEventResponse>
	{
		public LogEventRequest_SET_PLAYER_LANGUAGE() : base("LogEventRequest"){
			request.AddString("eventKey", "SET_PLAYER_LANGUAGE");
		}

		override protected GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
		
		/// <summary>
		/// Adds LANGUAGECODE as a string attribute and returns the same request, so calls can
		/// chain.
		/// </summary>
		public LogEventRequest_SET_PLAYER_LANGUAGE Set_LANGUAGECODE( string value )
		{
			request.AddString("LANGUAGECODE", value);
			return this;
		}
	}
}

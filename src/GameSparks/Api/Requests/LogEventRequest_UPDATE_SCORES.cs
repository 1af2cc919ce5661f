/*
 * Builds a LogEventRequest for the UPDATE_SCORES event, with LEVELS added as a nested data object,
 * and reads the reply as a LogEventResponse.
 */
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Core;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_UPDATE_SCORES : GSTypedRequest<LogEventRequest_UPDATE_SCORES, LogEventResponse>
	{
		public LogEventRequest_UPDATE_SCORES() : base("LogEventRequest"){
			request.AddString("eventKey", "UPDATE_SCORES");
		}

		override protected GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
		
		/// <summary>
		/// Returns the same request so the call can be chained before sending.
		/// </summary>
		public LogEventRequest_UPDATE_SCORES Set_LEVELS( GSData value )
		{
			request.AddObject("LEVELS", value);
			return this;
		}
	}
}

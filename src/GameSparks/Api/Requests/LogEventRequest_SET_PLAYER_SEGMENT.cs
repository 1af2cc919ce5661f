/*
 * Builds a LogEventRequest for the SET_PLAYER_SEGMENT event, which carries two string attributes,
 * SEGMENT and SEGMENTPART, and reads the reply as a LogEventResponse.
 */
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Core;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_SET_PLAYER_SEGMENT : GSTypedRequest<LogEventRequest_SET_PLAYER_SEGMENT, LogEventResponse>
	{
		public LogEventRequest_SET_PLAYER_SEGMENT() : base("LogEventRequest"){
			request.AddString("eventKey", "SET_PLAYER_SEGMENT");
		}

		override protected GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
		
		/// <summary>
		/// Both setters return the same request, so the two attributes can be chained in either
		/// order before sending.
		/// </summary>
		public LogEventRequest_SET_PLAYER_SEGMENT Set_SEGMENT( string value )
		{
			request.AddString("SEGMENT", value);
			return this;
		}
		
		public LogEventRequest_SET_PLAYER_SEGMENT Set_SEGMENTPART( string value )
		{
			request.AddString("SEGMENTPART", value);
			return this;
		}
	}
}

/*
 * Builds the GET_LAST event, which is scoped by a WORLD_ID string. The plain form is logged as an
 * ordinary event. The challenge form is logged against a challenge and can carry its instance id
 * as well. Set_WORLD_ID writes the id onto the request and returns it, so it can be chained with
 * other calls before sending.
 */
using GameSparks.Core;
using GameSparks.Api;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_GET_LAST : GSTypedRequest<LogEventRequest_GET_LAST,LogEventResponse>
	{
		public LogEventRequest_GET_LAST() : base("LogEventRequest")
		{
			request.AddString("eventKey", "GET_LAST");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
		
		public LogEventRequest_GET_LAST Set_WORLD_ID( string value )
		{
			request.AddString("WORLD_ID", value);
		 	return this;
		}
	}
	public class LogChallengeEventRequest_GET_LAST : GSTypedRequest<LogChallengeEventRequest_GET_LAST,LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_GET_LAST() : base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "GET_LAST");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}
		
		public LogChallengeEventRequest_GET_LAST SetChallengeInstanceId( string challengeInstanceId )
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}	
		public LogChallengeEventRequest_GET_LAST Set_WORLD_ID( string value )
		{
			request.AddString("WORLD_ID", value);
		 	return this;
		}
	}
}

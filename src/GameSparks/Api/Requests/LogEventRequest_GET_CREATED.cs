/*
 * Builds the GET_CREATED event in plain and challenge forms; it has no attributes of its own. The
 * base constructor fixes which request type the SDK sends, and the derived constructor adds the
 * event key. BuildResponse turns the raw reply object into the matching typed response.
 */
using GameSparks.Core;
using GameSparks.Api;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_GET_CREATED : GSTypedRequest<LogEventRequest_GET_CREATED,LogEventResponse>
	{
		public LogEventRequest_GET_CREATED() : base("LogEventRequest")
		{
			request.AddString("eventKey", "GET_CREATED");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
	}
	public class LogChallengeEventRequest_GET_CREATED : GSTypedRequest<LogChallengeEventRequest_GET_CREATED,LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_GET_CREATED() : base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "GET_CREATED");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}
		
		public LogChallengeEventRequest_GET_CREATED SetChallengeInstanceId( string challengeInstanceId )
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}	
	}
}

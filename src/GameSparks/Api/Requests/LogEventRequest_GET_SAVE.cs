/*
 * Builds the GET_SAVE event, which carries no attributes. The plain form targets a LogEventRequest
 * and the challenge form a LogChallengeEventRequest. Each fixes the event key when constructed and
 * wraps the reply in the matching typed response. Only the challenge form takes an instance id.
 */
using GameSparks.Core;
using GameSparks.Api;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_GET_SAVE : GSTypedRequest<LogEventRequest_GET_SAVE,LogEventResponse>
	{
		public LogEventRequest_GET_SAVE() : base("LogEventRequest")
		{
			request.AddString("eventKey", "GET_SAVE");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
	}
	public class LogChallengeEventRequest_GET_SAVE : GSTypedRequest<LogChallengeEventRequest_GET_SAVE,LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_GET_SAVE() : base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "GET_SAVE");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}
		
		public LogChallengeEventRequest_GET_SAVE SetChallengeInstanceId( string challengeInstanceId )
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}	
	}
}

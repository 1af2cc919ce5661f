/*
 * Builds the CHECK_TIME custom event, which sends nothing besides its event key. There are two
 * forms: a plain log event, and a challenge event that can also carry a challenge instance id.
 * Each form passes its request type to the base constructor and sets the event key in its own
 * constructor. BuildResponse then wraps the raw reply in the matching typed response.
 */
using GameSparks.Core;
using GameSparks.Api;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_CHECK_TIME : GSTypedRequest<LogEventRequest_CHECK_TIME,LogEventResponse>
	{
		public LogEventRequest_CHECK_TIME() : base("LogEventRequest")
		{
			request.AddString("eventKey", "CHECK_TIME");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
	}
	public class LogChallengeEventRequest_CHECK_TIME : GSTypedRequest<LogChallengeEventRequest_CHECK_TIME,LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_CHECK_TIME() : base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "CHECK_TIME");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}
		
		public LogChallengeEventRequest_CHECK_TIME SetChallengeInstanceId( string challengeInstanceId )
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}	
	}
}

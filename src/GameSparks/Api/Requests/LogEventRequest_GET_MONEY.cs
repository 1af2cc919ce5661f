/*
 * Builds the GET_MONEY event in plain and challenge forms. Neither takes attributes, so a new
 * instance can be sent as soon as it is built. The challenge form also accepts a challenge
 * instance id, which is added as a string attribute and returned for chaining.
 */
using GameSparks.Core;
using GameSparks.Api;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_GET_MONEY : GSTypedRequest<LogEventRequest_GET_MONEY,LogEventResponse>
	{
		public LogEventRequest_GET_MONEY() : base("LogEventRequest")
		{
			request.AddString("eventKey", "GET_MONEY");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
	}
	public class LogChallengeEventRequest_GET_MONEY : GSTypedRequest<LogChallengeEventRequest_GET_MONEY,LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_GET_MONEY() : base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "GET_MONEY");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}
		
		public LogChallengeEventRequest_GET_MONEY SetChallengeInstanceId( string challengeInstanceId )
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}	
	}
}

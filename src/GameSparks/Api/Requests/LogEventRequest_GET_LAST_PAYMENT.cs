/*
 * Builds the GET_LAST_PAYMENT event, which has no attributes besides the event key each
 * constructor adds. The plain form returns a LogEventResponse and the challenge form a
 * LogChallengeEventResponse, each built by casting the raw reply to GSData. The challenge form can
 * also be tied to a challenge instance by id.
 */
using GameSparks.Core;
using GameSparks.Api;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_GET_LAST_PAYMENT : GSTypedRequest<LogEventRequest_GET_LAST_PAYMENT,LogEventResponse>
	{
		public LogEventRequest_GET_LAST_PAYMENT() : base("LogEventRequest")
		{
			request.AddString("eventKey", "GET_LAST_PAYMENT");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
	}
	public class LogChallengeEventRequest_GET_LAST_PAYMENT : GSTypedRequest<LogChallengeEventRequest_GET_LAST_PAYMENT,LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_GET_LAST_PAYMENT() : base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "GET_LAST_PAYMENT");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}
		
		public LogChallengeEventRequest_GET_LAST_PAYMENT SetChallengeInstanceId( string challengeInstanceId )
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}	
	}
}

/*
 * Builds the CHECK_SYNC event, which sends one SYNC string to the backend. The plain form goes out
 * as a LogEventRequest and the challenge form as a LogChallengeEventRequest. Both set the event
 * key when constructed, so an instance is ready to send once its attribute is set. Set_SYNC stores
 * the value under the SYNC key and returns the request so calls can be chained before sending.
 */
using GameSparks.Core;
using GameSparks.Api;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_CHECK_SYNC : GSTypedRequest<LogEventRequest_CHECK_SYNC,LogEventResponse>
	{
		public LogEventRequest_CHECK_SYNC() : base("LogEventRequest")
		{
			request.AddString("eventKey", "CHECK_SYNC");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
		
		public LogEventRequest_CHECK_SYNC Set_SYNC( string value )
		{
			request.AddString("SYNC", value);
		 	return this;
		}
	}
	public class LogChallengeEventRequest_CHECK_SYNC : GSTypedRequest<LogChallengeEventRequest_CHECK_SYNC,LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_CHECK_SYNC() : base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "CHECK_SYNC");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}
		
		public LogChallengeEventRequest_CHECK_SYNC SetChallengeInstanceId( string challengeInstanceId )
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}	
		public LogChallengeEventRequest_CHECK_SYNC Set_SYNC( string value )
		{
			request.AddString("SYNC", value);
		 	return this;
		}
	}
}

/*
 * Builds the GET_ALL_SCORES event, sent with a LEVEL_ID string that picks the level whose scores
 * are requested. The plain and challenge forms share this attribute. The challenge form is routed
 * as a challenge event and can also name its challenge instance. Each form sets its event key at
 * construction, and the setters return the instance, so creation, attributes and sending can be
 * chained.
 */
using GameSparks.Core;
using GameSparks.Api;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_GET_ALL_SCORES : GSTypedRequest<LogEventRequest_GET_ALL_SCORES,LogEventResponse>
	{
		public LogEventRequest_GET_ALL_SCORES() : base("LogEventRequest")
		{
			request.AddString("eventKey", "GET_ALL_SCORES");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
		
		public LogEventRequest_GET_ALL_SCORES Set_LEVEL_ID( string value )
		{
			request.AddString("LEVEL_ID", value);
		 	return this;
		}
	}
	public class LogChallengeEventRequest_GET_ALL_SCORES : GSTypedRequest<LogChallengeEventRequest_GET_ALL_SCORES,LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_GET_ALL_SCORES() : base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "GET_ALL_SCORES");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}
		
		public LogChallengeEventRequest_GET_ALL_SCORES SetChallengeInstanceId( string challengeInstanceId )
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}	
		public LogChallengeEventRequest_GET_ALL_SCORES Set_LEVEL_ID( string value )
		{
			request.AddString("LEVEL_ID", value);
		 	return this;
		}
	}
}

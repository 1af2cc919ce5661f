/*
 * Builds the DOWNLOAD_SAVES event, which takes no attributes, so constructing it is enough before
 * sending. The challenge form differs only in its request type and the challenge instance id it
 * can carry. Replies are wrapped as LogEventResponse or LogChallengeEventResponse, so callers read
 * fields from a typed object.
 */
using GameSparks.Core;
using GameSparks.Api;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_DOWNLOAD_SAVES : GSTypedRequest<LogEventRequest_DOWNLOAD_SAVES,LogEventResponse>
	{
		public LogEventRequest_DOWNLOAD_SAVES() : base("LogEventRequest")
		{
			request.AddString("eventKey", "DOWNLOAD_SAVES");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
	}
	public class LogChallengeEventRequest_DOWNLOAD_SAVES : GSTypedRequest<LogChallengeEventRequest_DOWNLOAD_SAVES,LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_DOWNLOAD_SAVES() : base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "DOWNLOAD_SAVES");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}
		
		public LogChallengeEventRequest_DOWNLOAD_SAVES SetChallengeInstanceId( string challengeInstanceId )
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}	
	}
}

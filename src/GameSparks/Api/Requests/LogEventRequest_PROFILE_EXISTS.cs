/*
 * Builds the PROFILE_EXISTS event, sent with an FID string to ask the backend about one profile.
 * The plain and challenge forms carry the same attribute. The challenge form is routed as a
 * challenge event and can add a challenge instance id. Each constructor fixes the event key, and
 * each setter returns the request for chaining.
 */
using GameSparks.Core;
using GameSparks.Api;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_PROFILE_EXISTS : GSTypedRequest<LogEventRequest_PROFILE_EXISTS,LogEventResponse>
	{
		public LogEventRequest_PROFILE_EXISTS() : base("LogEventRequest")
		{
			request.AddString("eventKey", "PROFILE_EXISTS");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
		
		/// <summary>
		/// FID is added under that exact key, and the string is passed through unchanged.
		/// </summary>
		public LogEventRequest_PROFILE_EXISTS Set_FID( string value )
		{
			request.AddString("FID", value);
		 	return this;
		}
	}
	public class LogChallengeEventRequest_PROFILE_EXISTS : GSTypedRequest<LogChallengeEventRequest_PROFILE_EXISTS,LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_PROFILE_EXISTS() : base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "PROFILE_EXISTS");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}
		
		public LogChallengeEventRequest_PROFILE_EXISTS SetChallengeInstanceId( string challengeInstanceId )
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}	
		public LogChallengeEventRequest_PROFILE_EXISTS Set_FID( string value )
		{
			request.AddString("FID", value);
		 	return this;
		}
	}
}

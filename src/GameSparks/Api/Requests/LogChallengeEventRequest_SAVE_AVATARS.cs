/*
 * Builds a "LogChallengeEventRequest" with its event key fixed to SAVE_AVATARS. Callers add a
 * challenge instance id and an AVATARS string through chainable setters, and the reply is wrapped
 * as a LogChallengeEventResponse.
 */
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Core;

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_SAVE_AVATARS : GSTypedRequest<LogChallengeEventRequest_SAVE_AVATARS, LogChallengeEventResponse>
	{
		/// <summary>
		/// The event key is written here, at construction, so every instance already targets
		/// SAVE_AVATARS before any setter runs.
		/// </summary>
		public LogChallengeEventRequest_SAVE_AVATARS() : base("LogChallengeEventRequest"){
			request.AddString("eventKey", "SAVE_AVATARS");
		}

		override protected GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}
		
		public LogChallengeEventRequest_SAVE_AVATARS SetChallengeInstanceId( string challengeInstanceId )
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		/// <summary>
		/// Stores the value under the key "AVATARS" and returns this same instance so it can be
		/// chained after SetChallengeInstanceId.
		/// </summary>
		public LogChallengeEventRequest_SAVE_AVATARS Set_AVATARS( string value )
		{
			request.AddString("AVATARS", value);
			return this;
		}
	}
}

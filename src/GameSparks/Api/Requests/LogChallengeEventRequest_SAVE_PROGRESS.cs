/*
 * Builds a "LogChallengeEventRequest" with its event key fixed to SAVE_PROGRESS. Callers add a
 * challenge instance id and a PROGRESS string through chainable setters, and the reply is wrapped
 * as a LogChallengeEventResponse.
 */
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Core;

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_SAVE_PROGRESS : GSTypedRequest<LogChallengeEventRequest_SAVE_PROGRESS, LogChallengeEventResponse>
	{
		/// <summary>
		/// The event key is written at construction, so every instance targets SAVE_PROGRESS before
		/// any setter runs.
		/// </summary>
		public LogChallengeEventRequest_SAVE_PROGRESS() : base("LogChallengeEventRequest"){
			request.AddString("eventKey", "SAVE_PROGRESS");
		}

		override protected GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}
		
		public LogChallengeEventRequest_SAVE_PROGRESS SetChallengeInstanceId( string challengeInstanceId )
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		/// <summary>
		/// Adds the value under the key "PROGRESS" and returns this instance, so it chains with
		/// SetChallengeInstanceId.
		/// </summary>
		public LogChallengeEventRequest_SAVE_PROGRESS Set_PROGRESS( string value )
		{
			request.AddString("PROGRESS", value);
			return this;
		}
	}
}

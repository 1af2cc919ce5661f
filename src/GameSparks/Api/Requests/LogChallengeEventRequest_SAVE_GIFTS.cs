/*
 * Builds a "LogChallengeEventRequest" with its event key fixed to SAVE_GIFTS. Callers add a
 * challenge instance id and a GIFTS string through chainable setters, and the reply is wrapped as
 * a LogChallengeEventResponse.
 */
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Core;

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_SAVE_GIFTS : GSTypedRequest<LogChallengeEventRequest_SAVE_GIFTS, LogChallengeEventResponse>
	{
		/// <summary>
		/// The event key is fixed here at construction, so each instance targets SAVE_GIFTS without
		/// the caller naming it.
		/// </summary>
		public LogChallengeEventRequest_SAVE_GIFTS() : base("LogChallengeEventRequest"){
			request.AddString("eventKey", "SAVE_GIFTS");
		}

		override protected GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}
		
		public LogChallengeEventRequest_SAVE_GIFTS SetChallengeInstanceId( string challengeInstanceId )
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		/// <summary>
		/// Adds the value under the key "GIFTS" and returns this same instance so the setters can
		/// be chained.
		/// </summary>
		public LogChallengeEventRequest_SAVE_GIFTS Set_GIFTS( string value )
		{
			request.AddString("GIFTS", value);
			return this;
		}
	}
}

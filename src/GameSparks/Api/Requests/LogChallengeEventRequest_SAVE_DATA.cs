/*
 * Builds a "LogChallengeEventRequest" with its event key fixed to SAVE_DATA. Callers add a
 * challenge instance id and a DATA string through chainable setters, and the reply is wrapped as a
 * LogChallengeEventResponse.
 */
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Core;

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_SAVE_DATA : GSTypedRequest<LogChallengeEventRequest_SAVE_DATA, LogChallengeEventResponse>
	{
		/// <summary>
		/// Writing the event key in the constructor means every instance targets SAVE_DATA before
		/// any setter runs.
		/// </summary>
		public LogChallengeEventRequest_SAVE_DATA() : base("LogChallengeEventRequest"){
			request.AddString("eventKey", "SAVE_DATA");
		}

		override protected GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}
		
		public LogChallengeEventRequest_SAVE_DATA SetChallengeInstanceId( string challengeInstanceId )
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		/// <summary>
		/// Puts the value under the key "DATA" and returns this same instance so calls can be
		/// chained.
		/// </summary>
		public LogChallengeEventRequest_SAVE_DATA Set_DATA( string value )
		{
			request.AddString("DATA", value);
			return this;
		}
	}
}

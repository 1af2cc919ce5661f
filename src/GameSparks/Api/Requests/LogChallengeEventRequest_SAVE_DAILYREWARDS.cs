/*
 * Builds a "LogChallengeEventRequest" with its event key fixed to SAVE_DAILYREWARDS. Callers add a
 * challenge instance id and a DAILYREWARDS string through chainable setters, and the reply is
 * wrapped as a LogChallengeEventResponse.
 */
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Core;

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_SAVE_DAILYREWARDS : GSTypedRequest<LogChallengeEventRequest_SAVE_DAILYREWARDS, LogChallengeEventResponse>
	{
		/// <summary>
		/// The event key is set once, at construction, so callers never supply it and every
		/// instance targets SAVE_DAILYREWARDS.
		/// </summary>
		public LogChallengeEventRequest_SAVE_DAILYREWARDS() : base("LogChallengeEventRequest"){
			request.AddString("eventKey", "SAVE_DAILYREWARDS");
		}

		override protected GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}
		
		public LogChallengeEventRequest_SAVE_DAILYREWARDS SetChallengeInstanceId( string challengeInstanceId )
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		/// <summary>
		/// Adds the value under the key "DAILYREWARDS" and returns this instance, so both setters
		/// can be chained in one expression.
		/// </summary>
		public LogChallengeEventRequest_SAVE_DAILYREWARDS Set_DAILYREWARDS( string value )
		{
			request.AddString("DAILYREWARDS", value);
			return this;
		}
	}
}

/*
 * Builds the GET_FRIEND_SCORE event, which exists here only as a challenge event, with no plain
 * LogEventRequest form. It carries a friend id and a level id as strings. Each is set by a chained
 * call that returns the same request.
 */
using GameSparks.Core;
using GameSparks.Api;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_GET_FRIEND_SCORE : GSTypedRequest<LogChallengeEventRequest_GET_FRIEND_SCORE,LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_GET_FRIEND_SCORE() : base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "GET_FRIEND_SCORE");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}
		
		public LogChallengeEventRequest_GET_FRIEND_SCORE SetChallengeInstanceId( string challengeInstanceId )
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}	
		/// <summary>
		/// FRIEND_ID and LEVEL_ID are both plain strings, and nothing here checks that either was
		/// set before sending.
		/// </summary>
		public LogChallengeEventRequest_GET_FRIEND_SCORE Set_FRIEND_ID( string value )
		{
			request.AddString("FRIEND_ID", value);
		 	return this;
		}
		public LogChallengeEventRequest_GET_FRIEND_SCORE Set_LEVEL_ID( string value )
		{
			request.AddString("LEVEL_ID", value);
		 	return this;
		}
	}
}

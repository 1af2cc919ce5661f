/*
 * Builds the LEVEL_SAVE event, which sends a level id, a move count and a score, all as strings.
 * Callers create the request, set the three attributes by chaining, then send it; each setter
 * writes one key and returns the instance. The plain form is logged as an ordinary event. The
 * challenge form is logged as a challenge event and may also name its challenge instance.
 */
using GameSparks.Core;
using GameSparks.Api;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_LEVEL_SAVE : GSTypedRequest<LogEventRequest_LEVEL_SAVE,LogEventResponse>
	{
		public LogEventRequest_LEVEL_SAVE() : base("LogEventRequest")
		{
			request.AddString("eventKey", "LEVEL_SAVE");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
		
		public LogEventRequest_LEVEL_SAVE Set_LEVEL_ID( string value )
		{
			request.AddString("LEVEL_ID", value);
		 	return this;
		}
		/// <summary>
		/// MOVES and SCORE are strings, so the caller must convert numbers first; for example, a
		/// score of 1200 is sent as "1200".
		/// </summary>
		public LogEventRequest_LEVEL_SAVE Set_MOVES( string value )
		{
			request.AddString("MOVES", value);
		 	return this;
		}
		public LogEventRequest_LEVEL_SAVE Set_SCORE( string value )
		{
			request.AddString("SCORE", value);
		 	return this;
		}
	}
	public class LogChallengeEventRequest_LEVEL_SAVE : GSTypedRequest<LogChallengeEventRequest_LEVEL_SAVE,LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_LEVEL_SAVE() : base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "LEVEL_SAVE");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}
		
		public LogChallengeEventRequest_LEVEL_SAVE SetChallengeInstanceId( string challengeInstanceId )
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}	
		public LogChallengeEventRequest_LEVEL_SAVE Set_LEVEL_ID( string value )
		{
			request.AddString("LEVEL_ID", value);
		 	return this;
		}
		public LogChallengeEventRequest_LEVEL_SAVE Set_MOVES( string value )
		{
			request.AddString("MOVES", value);
		 	return this;
		}
		public LogChallengeEventRequest_LEVEL_SAVE Set_SCORE( string value )
		{
			request.AddString("SCORE", value);
		 	return this;
		}
	}
}

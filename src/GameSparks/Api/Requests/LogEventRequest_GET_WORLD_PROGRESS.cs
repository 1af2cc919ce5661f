/*
 * Builds the GET_WORLD_PROGRESS event, sent with a WORLD_ID string that names the world. The plain
 * form is logged as an ordinary event. The challenge form is logged as a challenge event and can
 * also carry an instance id. Each constructor sets the event key, and BuildResponse casts the raw
 * reply to GSData to wrap it in the matching response type.
 */
using GameSparks.Core;
using GameSparks.Api;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_GET_WORLD_PROGRESS : GSTypedRequest<LogEventRequest_GET_WORLD_PROGRESS,LogEventResponse>
	{
		public LogEventRequest_GET_WORLD_PROGRESS() : base("LogEventRequest")
		{
			request.AddString("eventKey", "GET_WORLD_PROGRESS");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
		
		/// <summary>
		/// Returns this request so it can be chained straight into sending.
		/// </summary>
		public LogEventRequest_GET_WORLD_PROGRESS Set_WORLD_ID( string value )
		{
			request.AddString("WORLD_ID", value);
		 	return this;
		}
	}
	public class LogChallengeEventRequest_GET_WORLD_PROGRESS : GSTypedRequest<LogChallengeEventRequest_GET_WORLD_PROGRESS,LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_GET_WORLD_PROGRESS() : base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "GET_WORLD_PROGRESS");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}
		
		public LogChallengeEventRequest_GET_WORLD_PROGRESS SetChallengeInstanceId( string challengeInstanceId )
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}	
		public LogChallengeEventRequest_GET_WORLD_PROGRESS Set_WORLD_ID( string value )
		{
			request.AddString("WORLD_ID", value);
		 	return this;
		}
	}
}

/*
 * Builds the GET_TOP event, which can carry both a LEVEL_ID and a WORLD_ID string. The plain and
 * challenge forms set the same two attributes. The challenge form is sent as a challenge event and
 * can also name the challenge instance. Every setter adds its attribute and returns the same
 * request, so new LogEventRequest_GET_TOP().Set_LEVEL_ID(level).Set_WORLD_ID(world) builds it in
 * one expression.
 */
using GameSparks.Core;
using GameSparks.Api;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_GET_TOP : GSTypedRequest<LogEventRequest_GET_TOP,LogEventResponse>
	{
		public LogEventRequest_GET_TOP() : base("LogEventRequest")
		{
			request.AddString("eventKey", "GET_TOP");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
		
		/// <summary>
		/// Neither id is required; a caller may set one, both or neither before sending.
		/// </summary>
		public LogEventRequest_GET_TOP Set_LEVEL_ID( string value )
		{
			request.AddString("LEVEL_ID", value);
		 	return this;
		}
		public LogEventRequest_GET_TOP Set_WORLD_ID( string value )
		{
			request.AddString("WORLD_ID", value);
		 	return this;
		}
	}
	public class LogChallengeEventRequest_GET_TOP : GSTypedRequest<LogChallengeEventRequest_GET_TOP,LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_GET_TOP() : base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "GET_TOP");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}
		
		public LogChallengeEventRequest_GET_TOP SetChallengeInstanceId( string challengeInstanceId )
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}	
		public LogChallengeEventRequest_GET_TOP Set_LEVEL_ID( string value )
		{
			request.AddString("LEVEL_ID", value);
		 	return this;
		}
		public LogChallengeEventRequest_GET_TOP Set_WORLD_ID( string value )
		{
			request.AddString("WORLD_ID", value);
		 	return this;
		}
	}
}

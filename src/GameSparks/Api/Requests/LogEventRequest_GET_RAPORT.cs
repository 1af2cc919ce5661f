/*
 * Builds the GET_RAPORT event, which sends a single PASS string along with its event key. The
 * plain and challenge forms differ only in three things: the request type given to the base
 * constructor, the response type they build, and the challenge instance id the challenge form can
 * carry.
 */
using GameSparks.Core;
using GameSparks.Api;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_GET_RAPORT : GSTypedRequest<LogEventRequest_GET_RAPORT,LogEventResponse>
	{
		public LogEventRequest_GET_RAPORT() : base("LogEventRequest")
		{
			request.AddString("eventKey", "GET_RAPORT");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
		
		/// <summary>
		/// The value is sent as given under the PASS key, with no checking or encoding on this
		/// side.
		/// </summary>
		public LogEventRequest_GET_RAPORT Set_PASS( string value )
		{
			request.AddString("PASS", value);
		 	return this;
		}
	}
	public class LogChallengeEventRequest_GET_RAPORT : GSTypedRequest<LogChallengeEventRequest_GET_RAPORT,LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_GET_RAPORT() : base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "GET_RAPORT");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}
		
		public LogChallengeEventRequest_GET_RAPORT SetChallengeInstanceId( string challengeInstanceId )
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}	
		public LogChallengeEventRequest_GET_RAPORT Set_PASS( string value )
		{
			request.AddString("PASS", value);
		 	return this;
		}
	}
}

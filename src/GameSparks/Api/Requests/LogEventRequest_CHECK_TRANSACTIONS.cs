/*
 * Builds the CHECK_TRANSACTIONS event, which carries a transactions object plus money, tool and
 * extra-move values, all as strings. Callers create the request, chain the Set_ methods they need,
 * and send it. Each setter writes one named attribute onto the request data and returns the same
 * instance. The plain form is logged as a standalone event. The challenge form goes through the
 * challenge event request type and also takes a challenge instance id. Every value except
 * TRANSACTIONS is a string, so the caller must turn counts into text before setting them.
 */
using GameSparks.Core;
using GameSparks.Api;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_CHECK_TRANSACTIONS : GSTypedRequest<LogEventRequest_CHECK_TRANSACTIONS,LogEventResponse>
	{
		public LogEventRequest_CHECK_TRANSACTIONS() : base("LogEventRequest")
		{
			request.AddString("eventKey", "CHECK_TRANSACTIONS");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
		
		/// <summary>
		/// Added as a nested object, not a string, so the whole structure travels under the single
		/// TRANSACTIONS key.
		/// </summary>
		public LogEventRequest_CHECK_TRANSACTIONS Set_TRANSACTIONS( GSData value )
		{
			request.AddObject("TRANSACTIONS", value);
		 	return this;
		}
		public LogEventRequest_CHECK_TRANSACTIONS Set_MONEY( string value )
		{
			request.AddString("MONEY", value);
		 	return this;
		}
		public LogEventRequest_CHECK_TRANSACTIONS Set_TOOL1( string value )
		{
			request.AddString("TOOL1", value);
		 	return this;
		}
		public LogEventRequest_CHECK_TRANSACTIONS Set_TOOL2( string value )
		{
			request.AddString("TOOL2", value);
		 	return this;
		}
		public LogEventRequest_CHECK_TRANSACTIONS Set_TOOL3( string value )
		{
			request.AddString("TOOL3", value);
		 	return this;
		}
		public LogEventRequest_CHECK_TRANSACTIONS Set_TOOL4( string value )
		{
			request.AddString("TOOL4", value);
		 	return this;
		}
		public LogEventRequest_CHECK_TRANSACTIONS Set_TOOL5( string value )
		{
			request.AddString("TOOL5", value);
		 	return this;
		}
		/// <summary>
		/// Tool slots skip from 5 to 7, so no TOOL6 attribute can be set on this request.
		/// </summary>
		public LogEventRequest_CHECK_TRANSACTIONS Set_TOOL7( string value )
		{
			request.AddString("TOOL7", value);
		 	return this;
		}
		public LogEventRequest_CHECK_TRANSACTIONS Set_EXTRAMOVES( string value )
		{
			request.AddString("EXTRAMOVES", value);
		 	return this;
		}
	}
	/// <summary>
	/// Takes the same attributes as the plain event but is sent as a challenge event;
	/// SetChallengeInstanceId names the challenge it is logged against.
	/// </summary>
	public class LogChallengeEventRequest_CHECK_TRANSACTIONS : GSTypedRequest<LogChallengeEventRequest_CHECK_TRANSACTIONS,LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_CHECK_TRANSACTIONS() : base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "CHECK_TRANSACTIONS");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}
		
		public LogChallengeEventRequest_CHECK_TRANSACTIONS SetChallengeInstanceId( string challengeInstanceId )
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}	
		/// <summary>
		/// Uses the same key as the plain form's setter, so both forms send TRANSACTIONS the same
		/// way.
		/// </summary>
		public LogChallengeEventRequest_CHECK_TRANSACTIONS Set_TRANSACTIONS( GSData value )
		{
			request.AddObject("TRANSACTIONS", value);
		 	return this;
		}
		public LogChallengeEventRequest_CHECK_TRANSACTIONS Set_MONEY( string value )
		{
			request.AddString("MONEY", value);
		 	return this;
		}
		public LogChallengeEventRequest_CHECK_TRANSACTIONS Set_TOOL1( string value )
		{
			request.AddString("TOOL1", value);
		 	return this;
		}
		public LogChallengeEventRequest_CHECK_TRANSACTIONS Set_TOOL2( string value )
		{
			request.AddString("TOOL2", value);
		 	return this;
		}
		public LogChallengeEventRequest_CHECK_TRANSACTIONS Set_TOOL3( string value )
		{
			request.AddString("TOOL3", value);
		 	return this;
		}
		public LogChallengeEventRequest_CHECK_TRANSACTIONS Set_TOOL4( string value )
		{
			request.AddString("TOOL4", value);
		 	return this;
		}
		public LogChallengeEventRequest_CHECK_TRANSACTIONS Set_TOOL5( string value )
		{
			request.AddString("TOOL5", value);
		 	return this;
		}
		public LogChallengeEventRequest_CHECK_TRANSACTIONS Set_TOOL7( string value )
		{
			request.AddString("TOOL7", value);
		 	return this;
		}
		public LogChallengeEventRequest_CHECK_TRANSACTIONS Set_EXTRAMOVES( string value )
		{
			request.AddString("EXTRAMOVES", value);
		 	return this;
		}
	}
}

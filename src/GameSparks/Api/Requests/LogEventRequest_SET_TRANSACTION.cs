/*
 * Builds a LogEventRequest for the SET_TRANSACTION event, with the TRANSACTIONS data added as a
 * nested object, and reads the reply as a LogEventResponse.
 */
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Core;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_SET_TRANSACTION : GSTypedRequest<LogEventRequest_SET_TRANSACTION, LogEventResponse>
	{
		public LogEventRequest_SET_TRANSACTION() : base("LogEventRequest"){
			request.AddString("eventKey", "SET_TRANSACTION");
		}

		override protected GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
		
		/// <summary>
		/// Returns the same request so the call can be chained.
		/// </summary>
		public LogEventRequest_SET_TRANSACTION Set_TRANSACTIONS( GSData value )
		{
			request.AddObject("TRANSACTIONS", value);
			return this;
		}
	}
}

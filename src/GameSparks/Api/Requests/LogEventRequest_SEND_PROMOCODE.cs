/*
 * Builds a GameSparks LogEventRequest that carries the event key SEND_PROMOCODE, and reads the
 * server's reply as a plain LogEventResponse.
 */
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Core;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_SEND_PROMOCODE : GSTypedRequest<LogEventRequest_SEND_PROMOCODE, LogEventResponse>
	{
		public LogEventRequest_SEND_PROMOCODE() : base("LogEventRequest"){
			request.AddString("eventKey", "SEND_PROMOCODE");
		}

		override protected GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
		
		/// <summary>
		/// Stores the code under the PROMO_CODE attribute and returns the same request, so it can
		/// be chained before sending.
		/// </summary>
		public LogEventRequest_SEND_PROMOCODE Set_PROMO_CODE( string value )
		{
			request.AddString("PROMO_CODE", value);
			return this;
		}
	}
}

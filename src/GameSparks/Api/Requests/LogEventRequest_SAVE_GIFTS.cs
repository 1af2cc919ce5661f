/*
 * Builds a "LogEventRequest" with its event key fixed to SAVE_GIFTS. Its only caller-set field is
 * a GIFTS string, and replies are wrapped as a LogEventResponse.
 */
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Core;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_SAVE_GIFTS : GSTypedRequest<LogEventRequest_SAVE_GIFTS, LogEventResponse>
	{
		/// <summary>
		/// The event key is set at construction, so every instance targets SAVE_GIFTS.
		/// </summary>
		public LogEventRequest_SAVE_GIFTS() : base("LogEventRequest"){
			request.AddString("eventKey", "SAVE_GIFTS");
		}

		override protected GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
		
		/// <summary>
		/// Adds the value under the key "GIFTS" and returns this instance so calls can be chained.
		/// </summary>
		public LogEventRequest_SAVE_GIFTS Set_GIFTS( string value )
		{
			request.AddString("GIFTS", value);
			return this;
		}
	}
}

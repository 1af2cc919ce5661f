/*
 * Builds a "LogEventRequest" with its event key fixed to SAVE_DATA. Its only caller-set field is a
 * DATA string, and replies are wrapped as a LogEventResponse.
 */
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Core;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_SAVE_DATA : GSTypedRequest<LogEventRequest_SAVE_DATA, LogEventResponse>
	{
		/// <summary>
		/// The event key is written at construction, so every instance targets SAVE_DATA.
		/// </summary>
		public LogEventRequest_SAVE_DATA() : base("LogEventRequest"){
			request.AddString("eventKey", "SAVE_DATA");
		}

		override protected GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
		
		/// <summary>
		/// Stores the value under the key "DATA" and returns this instance for chaining.
		/// </summary>
		public LogEventRequest_SAVE_DATA Set_DATA( string value )
		{
			request.AddString("DATA", value);
			return this;
		}
	}
}

/*
 * Builds a "LogEventRequest" with its event key fixed to SAVE_PROGRESS. Its only caller-set field
 * is a PROGRESS string, and replies are wrapped as a LogEventResponse.
 */
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Core;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_SAVE_PROGRESS : GSTypedRequest<LogEventRequest_SAVE_PROGRESS, LogEventResponse>
	{
		/// <summary>
		/// Writing the event key at construction ties every instance to SAVE_PROGRESS.
		/// </summary>
		public LogEventRequest_SAVE_PROGRESS() : base("LogEventRequest"){
			request.AddString("eventKey", "SAVE_PROGRESS");
		}

		override protected GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
		
		/// <summary>
		/// Stores the value under the key "PROGRESS" and returns this instance, so the call can be
		/// chained.
		/// </summary>
		public LogEventRequest_SAVE_PROGRESS Set_PROGRESS( string value )
		{
			request.AddString("PROGRESS", value);
			return this;
		}
	}
}

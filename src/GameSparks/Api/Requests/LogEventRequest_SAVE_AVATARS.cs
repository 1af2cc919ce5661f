/*
 * Builds a "LogEventRequest" with its event key fixed to SAVE_AVATARS. Its only caller-set field
 * is an AVATARS string, and replies are wrapped as a LogEventResponse.
 */
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Core;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_SAVE_AVATARS : GSTypedRequest<LogEventRequest_SAVE_AVATARS, LogEventResponse>
	{
		/// <summary>
		/// Writing the event key at construction ties every instance to SAVE_AVATARS.
		/// </summary>
		public LogEventRequest_SAVE_AVATARS() : base("LogEventRequest"){
			request.AddString("eventKey", "SAVE_AVATARS");
		}

		override protected GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
		
		/// <summary>
		/// Stores the value under the key "AVATARS" and returns this instance for chaining.
		/// </summary>
		public LogEventRequest_SAVE_AVATARS Set_AVATARS( string value )
		{
			request.AddString("AVATARS", value);
			return this;
		}
	}
}

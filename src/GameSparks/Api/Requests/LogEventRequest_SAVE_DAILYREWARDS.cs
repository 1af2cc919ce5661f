/*
 * Builds a "LogEventRequest" with its event key fixed to SAVE_DAILYREWARDS. Its only caller-set
 * field is a DAILYREWARDS string, and replies are wrapped as a LogEventResponse.
 */
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Core;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_SAVE_DAILYREWARDS : GSTypedRequest<LogEventRequest_SAVE_DAILYREWARDS, LogEventResponse>
	{
		/// <summary>
		/// Writing the event key at construction ties every instance to SAVE_DAILYREWARDS.
		/// </summary>
		public LogEventRequest_SAVE_DAILYREWARDS() : base("LogEventRequest"){
			request.AddString("eventKey", "SAVE_DAILYREWARDS");
		}

		override protected GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
		
		/// <summary>
		/// Adds the value under the key "DAILYREWARDS" and returns this instance, so the call can
		/// be chained.
		/// </summary>
		public LogEventRequest_SAVE_DAILYREWARDS Set_DAILYREWARDS( string value )
		{
			request.AddString("DAILYREWARDS", value);
			return this;
		}
	}
}

// Stand-in for the GameSparks SDK's typed responses that src reads.
using GameSparks.Core;

namespace GameSparks.Api.Responses
{
    /// <summary>
    /// Unlike GameSparks' own response, this one gives no UserId or DisplayName, only the base
    /// members.
    /// </summary>
    public class AuthenticationResponse : GSTypedResponse
    {
        public AuthenticationResponse(GSData data) : base(data) { }
    }

    public class AccountDetailsResponse : GSTypedResponse
    {
        public AccountDetailsResponse(GSData data) : base(data) { }

        public string UserId
        {
            get { return response.GetString("userId"); }
        }
    }

    public class LogEventResponse : GSTypedResponse
    {
        public LogEventResponse(GSData data) : base(data) { }
    }

    public class LogChallengeEventResponse : GSTypedResponse
    {
        public LogChallengeEventResponse(GSData data) : base(data) { }
    }
}

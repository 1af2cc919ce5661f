// Stand-in for the GameSparks SDK's built-in requests that src sends (sign-in and account details).
using GameSparks.Api.Responses;
using GameSparks.Core;

namespace GameSparks.Api.Requests
{
    public class DeviceAuthenticationRequest : GSTypedRequest<DeviceAuthenticationRequest, AuthenticationResponse>
    {
        public DeviceAuthenticationRequest() : base("DeviceAuthenticationRequest") { }

        protected override GSTypedResponse BuildResponse(GSObject response)
        {
            return new AuthenticationResponse(response);
        }
    }

    public class FacebookConnectRequest : GSTypedRequest<FacebookConnectRequest, AuthenticationResponse>
    {
        public FacebookConnectRequest() : base("FacebookConnectRequest") { }

        protected override GSTypedResponse BuildResponse(GSObject response)
        {
            return new AuthenticationResponse(response);
        }

        public FacebookConnectRequest SetAccessToken(string accessToken)
        {
            request.AddString("accessToken", accessToken);
            return this;
        }

        public FacebookConnectRequest SetDoNotLinkToCurrentPlayer(bool doNotLinkToCurrentPlayer)
        {
            request.AddBoolean("doNotLinkToCurrentPlayer", doNotLinkToCurrentPlayer);
            return this;
        }

        public FacebookConnectRequest SetErrorOnSwitch(bool errorOnSwitch)
        {
            request.AddBoolean("errorOnSwitch", errorOnSwitch);
            return this;
        }
    }

    public class AccountDetailsRequest : GSTypedRequest<AccountDetailsRequest, AccountDetailsResponse>
    {
        public AccountDetailsRequest() : base("AccountDetailsRequest") { }

        protected override GSTypedResponse BuildResponse(GSObject response)
        {
            return new AccountDetailsResponse(response);
        }
    }
}

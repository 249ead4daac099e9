/*
 * Logs in with a Facebook token, sent in the token field to account/loginWithFacebook.
 */
using SimpleJSON;

public class LoginWithFacebookRequest : LoginRequest
{
    private const string TOKEN = "token";

    public LoginWithFacebookRequest(string token)
    {
        requestData.Add(TOKEN, token);
    }

    protected override string NodeAddress
    {
        get
        {
            return "account/loginWithFacebook";
        }
    }
}

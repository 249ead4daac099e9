/*
 * Logs in with a session token, sent in the session_token field to account/loginWithToken by POST.
 */
using SimpleJSON;

public class LoginWithTokenRequest : LoginRequest
{
    private const string SESSION_TOKEN = "session_token";

    public LoginWithTokenRequest(string sessionToken)
    {
        requestData.Add(SESSION_TOKEN, sessionToken);
    }

    protected override string NodeAddress
    {
        get
        {
            return "account/loginWithToken";
        }
    }
}

/*
 * Logs in by email, adding email and password fields to the POST sent to account/loginWithEmail
 * through the shared login steps of LoginRequest.
 */
using SimpleJSON;

public class LoginWithEmailRequest : LoginRequest
{
    private const string EMAIL = "email";
    private const string PASSWORD = "password";

    public LoginWithEmailRequest(string email, string password)
    {
        requestData.Add(EMAIL, email);
        requestData.Add(PASSWORD, password);
    }

    protected override string NodeAddress
    {
        get
        {
            return "account/loginWithEmail";
        }
    }
}

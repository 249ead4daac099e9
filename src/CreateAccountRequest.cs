/*
 * POSTs email, password and name to account/create. Before each send it reports a login start to
 * LoginStatusController and sets PlayerInfo's FirstLogin. Every failed attempt reports the login
 * as finished without success. Nothing in this class reports a successful login.
 */
using UnityEngine;
using SimpleJSON;

public class CreateAccountRequest : ApiRequest {
    private const string EMAIL = "email";
    private const string PASSWORD = "password";
    private const string NAME = "name";

    public CreateAccountRequest(string email, string password, string name) : base()
    {
        requestData.Add(EMAIL, email);
        requestData.Add(PASSWORD, password);
        requestData.Add(NAME, name);
    }

    protected override void OnWillSend()
    {
        base.OnWillSend();
        LoginStatusController.Instance.ReportLoginStarted();
        PlayerInfo.Instance.FirstLogin = true;
    }

    /// <summary>
    /// Runs on each failed attempt, even one that Retries will resend.
    /// </summary>
    protected override void OnError(JSONNode data)
    {
        base.OnError(data);
        LoginStatusController.Instance.ReportLoginFinished(false);
    }

    protected override string NodeAddress
    {
        get
        {
            return "account/create";
        }
    }

    protected override RequestMethodEnum RequestMethod
    {
        get
        {
            return RequestMethodEnum.POST;
        }
    }
}

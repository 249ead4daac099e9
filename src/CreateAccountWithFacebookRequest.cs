/*
 * POSTs a token and a name to account/createWithFacebook, with the same hooks as
 * CreateAccountRequest: login started and FirstLogin set before each send, login failed on each
 * error.
 */
using UnityEngine;
using SimpleJSON;

public class CreateAccountWithFacebookRequest : ApiRequest
{
    private const string TOKEN = "token";
    private const string NAME = "name";

    public CreateAccountWithFacebookRequest(string token, string name) : base()
    {
        requestData.Add(TOKEN, token);
        requestData.Add(NAME, name);
    }

    protected override void OnWillSend()
    {
        base.OnWillSend();
        LoginStatusController.Instance.ReportLoginStarted();
        PlayerInfo.Instance.FirstLogin = true;
    }

    protected override void OnError(JSONNode data)
    {
        base.OnError(data);
        LoginStatusController.Instance.ReportLoginFinished(false);
    }

    protected override string NodeAddress
    {
        get
        {
            return "account/createWithFacebook";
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

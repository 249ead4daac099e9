/// <summary>
/// Base for login calls sent with POST: before sending, it reports a login start and clears the
/// player's first-login flag, and on error reports the login finished unsuccessfully.
/// </summary>
public abstract class LoginRequest : ApiRequest
{
    protected LoginRequest()
    {
    }
	
    protected override void OnWillSend()
    {
        base.OnWillSend();
        LoginStatusController.Instance.ReportLoginStarted();

        PlayerInfo.Instance.FirstLogin = false;
    }
	
    protected override void OnError(SimpleJSON.JSONNode data)
    {
        base.OnError(data);
        LoginStatusController.Instance.ReportLoginFinished(false);
    }
	
    protected override RequestMethodEnum RequestMethod 
    { 
        get 
        {
            return RequestMethodEnum.POST;
        }
    }
}

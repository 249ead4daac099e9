/// <summary>
/// Asks for the rating reward: a POST to account/rewardRate carrying only the player's session
/// token in the session_token field.
/// </summary>
public class RewardRatedOnGoogleRequest : ApiRequest
{
    private const string SESSION_TOKEN = "session_token";

    public RewardRatedOnGoogleRequest(string sessionToken)
    {
        requestData.Add(SESSION_TOKEN, sessionToken);
    }

    protected override string NodeAddress
    {
        get
        {
            return "account/rewardRate";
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

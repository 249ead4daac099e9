/// <summary>
/// Asks for the like reward: a POST to account/rewardLike carrying only the player's session token
/// in the session_token field.
/// </summary>
public class RewardLikedOnFBRequest : ApiRequest
{
    private const string SESSION_TOKEN = "session_token";

    public RewardLikedOnFBRequest(string sessionToken)
    {
        requestData.Add(SESSION_TOKEN, sessionToken);
    }

    protected override string NodeAddress
    {
        get
        {
            return "account/rewardLike";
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

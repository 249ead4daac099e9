/// <summary>
/// Asks for the invite reward: a POST to account/rewardInvite carrying only the player's session
/// token in the session_token field.
/// </summary>
public class RewardInvitedFriendsRequest : ApiRequest
{
    private const string SESSION_TOKEN = "session_token";

    public RewardInvitedFriendsRequest(string sessionToken)
    {
        requestData.Add(SESSION_TOKEN, sessionToken);
    }

    protected override string NodeAddress
    {
        get
        {
            return "account/rewardInvite";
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

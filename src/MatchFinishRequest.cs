/// <summary>
/// Reports a finished match with a POST: the player's session token, the gold won and the change
/// of rating.
/// </summary>
public class MatchFinishRequest : ApiRequest
{
    private const string SESSION_TOKEN = "session_token";
    private const string GOLD = "gold";
    private const string RATING_CHANGE = "rating_change";

    public MatchFinishRequest(string token, int gold, int ratingChange) : base()
    {
        requestData[SESSION_TOKEN] = token;
        requestData[GOLD] = gold.ToString();
        requestData[RATING_CHANGE] = ratingChange.ToString();
    }
	
    protected override string NodeAddress
    {
        get
        {
            return "match/finishMatch";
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

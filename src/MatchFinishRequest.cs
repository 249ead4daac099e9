/// <summary>
/// Reports a finished match with a POST. This constructor adds no fields of its own.
/// </summary>
public class MatchFinishRequest : ApiRequest
{
    public MatchFinishRequest()
    {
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

/// <summary>
/// Fetches from the general/news endpoint with a GET, adding no request fields of its own.
/// </summary>
public class GetNewsRequest : ApiRequest
{
    public GetNewsRequest()
    {
    }

    protected override string NodeAddress
    {
        get
        {
            return "general/news";
        }
    }

    protected override RequestMethodEnum RequestMethod
    {
        get
        {
            return RequestMethodEnum.GET;
        }
    }
}

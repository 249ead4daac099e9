/*
 * GETs general/getVersionCode with no fields, so the address ends in a bare "?" and the parsed
 * reply goes to the caller's callback.
 */
using UnityEngine;

public class GameVersionRequest : ApiRequest
{
    public GameVersionRequest() : base()
    {

    }

    protected override string NodeAddress
    {
        get
        {
            return "general/getVersionCode";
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

/*
 * GETs character/costs with no fields, so the built address ends in a bare "?".
 */
using UnityEngine;

public class CharacterCostsRequest : ApiRequest
{
    public CharacterCostsRequest() : base()
    {

    }

    protected override string NodeAddress
    {
        get
        {
            return "character/costs";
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

/*
 * POSTs a session token and a character id to account/buyCharacter through ApiRequest, with the id
 * sent as a string; no hooks are added, so the caller's callbacks get the parsed reply directly.
 */
using UnityEngine;
using SimpleJSON;

public class BuyCharacterRequest : ApiRequest
{
    private const string SESSION_TOKEN = "session_token";
    private const string CHARACTER_ID = "character_id";

    public BuyCharacterRequest(string token, int characterId) : base()
    {
        requestData[SESSION_TOKEN] = token;
        requestData[CHARACTER_ID] = characterId.ToString();
    }

    protected override string NodeAddress
    {
        get
        {
            return "account/buyCharacter";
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

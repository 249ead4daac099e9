/*
 * Base for backend HTTP calls. A subclass fills requestData in its constructor and names its
 * endpoint and HTTP method. Send then runs a coroutine on the PlayerInfo instance that builds a
 * WWW request, waits for it and parses the reply body as JSON. The base address depends on the
 * build type. Retries sets how many times a failed call is sent again before the caller's error
 * callback runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

public abstract class ApiRequest
{
    /// <summary>
    /// Fields to send, set by subclass constructors before Send is called; numbers are stored as
    /// strings.
    /// </summary>
    protected JSONClass requestData;
    protected const string API_ADDRESS = "https://api.backend.example/_ah/api/api/v1.0/";
    protected const string BETA_API_ADDRESS = "https://staging.backend.example/_ah/api/api/v1.0/";

    private int retries;

    public ApiRequest()
    {
        requestData = new JSONClass();
        retries = 0;
    }

    /// <summary>
    /// Returns this so it can be chained before Send, as in new
    /// GameVersionRequest().Retries(2).Send(...).
    /// </summary>
    public ApiRequest Retries(int retries)
    {
        this.retries = retries;
        return this;
    }

    public void Send(HandleResultsDelegate onResponse = null, HandleErroDelegate onError = null)
    {
        OnWillSend();
        // The coroutine runs on the PlayerInfo instance, so that object must exist and stay active
        // until the reply arrives.
        PlayerInfo.Instance.StartCoroutine(SendCoroutine(PlayerInfo.Instance, onResponse, onError));
    }

    protected abstract string NodeAddress { get; }

    protected enum RequestMethodEnum { GET, POST }

    protected abstract RequestMethodEnum RequestMethod  { get; }

    public delegate void HandleResultsDelegate(JSONNode results);

    public delegate void HandleErroDelegate(JSONNode data);

    protected virtual void OnWillSend()
    {
    }

    protected virtual void OnError(JSONNode data)
    {
    }

    private IEnumerator SendCoroutine(MonoBehaviour sender, HandleResultsDelegate onResponse = null, HandleErroDelegate onError = null)
    {
        // The base constants end in a slash and node paths have no leading slash, so the result
        // is, for example, base + "account/create".
        string address = ApiAddress + NodeAddress;
        WWW request;

        switch (RequestMethod)
        {
            case RequestMethodEnum.GET:
                // GET sends the fields as query parameters, e.g. ?a=1&b=2&, keeping the trailing
                // separator. Values are URL-escaped.
                address += "?";
                foreach (KeyValuePair<string, JSONNode> pair in requestData)
                {
                    address += pair.Key + "=" + System.Uri.EscapeDataString((string)pair.Value) + "&";
                }
                request = new WWW(address);
                break;
            case RequestMethodEnum.POST:
            default:
                // Any method other than GET lands here, and the fields are sent as a UTF-8 JSON
                // body.
                var postData = System.Text.Encoding.UTF8.GetBytes(requestData.ToString());
                var headers = new Dictionary<string, string>();
                headers.Add("Content-Type", "application/json");
                request = new WWW(address, postData, headers);
                break;
        }
        yield return request;

        if(request.error != null)
        {
            // This hook sees every failed attempt, including ones that are resent below.
            OnError(SimpleJSON.JSON.Parse(request.text));
            if(retries > 0)
            {
                retries--;
                // The resend goes through Send again, so OnWillSend runs once more and a new
                // coroutine starts; this coroutine then ends without calling either callback.
                Send(onResponse, onError);
                yield break;
            }

            if(onError != null)
            {
                onError(SimpleJSON.JSONNode.Parse(request.text));
            }
        }
        else if (onResponse != null)
        {
            onResponse(SimpleJSON.JSONNode.Parse(request.text));
        }
    }

    private string ApiAddress
    {
        get
        {
            // An offline build takes precedence over the beta flag.
            if (DebugUtils.CurrentBuildType == DebugUtils.BuildType.OFFLINE)
            {
                return DebugUtils.offlineApiAddress;
            }
            if (DebugUtils.IsBeta)
            {
                return BETA_API_ADDRESS;
            }
            return API_ADDRESS;
        }
    }
}

/*
 * Wraps a parsed JSON reply so callers can read its top-level fields by key.
 */
using UnityEngine;
using SimpleJSON;

public class ApiResponse
{
    private JSONNode data;

    public ApiResponse(JSONNode data)
    {
        this.data = data;
    }

    public JSONNode this[string key]
    {
        get
        {
            return data[key];
        }
    }
}

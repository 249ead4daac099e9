/*
 * Reads the reply's costs array into a list of ints, built fresh on each access; when the costs
 * value is not an array, the list is empty.
 */
using System.Collections.Generic;
using SimpleJSON;

public class CharacterCostsResponse
{
    public const string COSTS = "costs";

    JSONNode data;

    public CharacterCostsResponse(JSONNode data)
    {
        this.data = data;
    }

    public List<int> Costs
    {
        get
        {
            List<int> costs = new List<int>();
            if (data[COSTS].AsArray == null)
            {
                return costs;
            }
            foreach (JSONNode cost in data[COSTS].AsArray)
                costs.Add(cost.AsInt);
            return costs;
        }
    }
}

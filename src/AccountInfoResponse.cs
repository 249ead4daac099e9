/*
 * Wraps one parsed JSON account reply and exposes each field as a typed property, looking it up
 * under a short key constant on every read. Nothing is cached. Each collection getter builds a
 * fresh set or list on every call, so changing a returned collection does not affect later reads.
 * Every id collection falls back to an empty collection when its key holds no array.
 */
using System.Collections.Generic;
using SimpleJSON;

public class AccountInfoResponse
{
    /// <summary>
    /// Short JSON keys under which the reply stores each account field; each property reads its
    /// field only through the matching constant, so changing a value here changes which field is
    /// read.
    /// </summary>
    public const string EMAIL = "e";
    public const string NAME = "n";
    public const string UNLOCKED_CHAMPIONS = "u_c";
    public const string FREE_CHARACTERS = "a_c";
    public const string DISABLED_CHARACTERS = "d_c";
    public const string GOLD = "g";
    public const string DEFAULT_TEAM = "d_t";
    public const string SESSION_TOKEN = "s_t";
    public const string RATING_NORMAL = "r_n";
    public const string RATING_RANKED = "r_r";
    public const string TIER = "t";

    public const string WON_TODAY = "w_t";

    public const string REWARDED_LIKE = "r_l";
    public const string REWARDED_INVITE = "r_i";
    public const string REWARDED_RATE = "r_ra";

    /// <summary>
    /// The parsed reply given to the constructor; every property reads from this node.
    /// </summary>
    JSONNode data;

    public AccountInfoResponse(JSONNode data)
    {
        this.data = data;
    }

    public string Email
    {
        get
        {
            return data[EMAIL];
        }
    }

    public string Name
    {
        get
        {
            return data[NAME];
        }
    }

    public HashSet<int> UnlockedChampions
    {
        get
        {
            HashSet<int> champions = new HashSet<int>();
            // AsArray is null when the value under this key is not a JSON array, so a reply
            // without the field yields an empty set instead of failing in the loop.
            if (data[UNLOCKED_CHAMPIONS].AsArray == null)
            {
                return champions;
            }
            // Ids are read with AsInt into a HashSet, so an id sent twice appears only once.
            foreach (JSONNode champion in data[UNLOCKED_CHAMPIONS].AsArray)
                champions.Add(champion.AsInt);
            return champions;
        }
    }

    public HashSet<int> FreeCharacters
    {
        get
        {
            HashSet<int> characters = new HashSet<int>();
            if (data[FREE_CHARACTERS].AsArray == null)
            {
                return characters;
            }
            foreach (JSONNode character in data[FREE_CHARACTERS].AsArray)
                characters.Add(character.AsInt);
            return characters;
        }
    }

    public HashSet<int> DisabledCharacters
    {
        get
        {
            HashSet<int> characters = new HashSet<int>();
            if (data[DISABLED_CHARACTERS].AsArray == null)
            {
                return characters;
            }
            foreach (JSONNode character in data[DISABLED_CHARACTERS].AsArray)
                characters.Add(character.AsInt);
            return characters;
        }
    }

    public int Gold
    {
        get
        {
            return data[GOLD].AsInt;
        }
    }

    /// <summary>
    /// A list rather than a set, so the team keeps the reply's order and any repeated id.
    /// </summary>
    public List<int> DefaultTeam
    {
        get
        {
            List<int> team = new List<int>();
            if (data[DEFAULT_TEAM].AsArray == null)
            {
                return team;
            }
            foreach (JSONNode character in data[DEFAULT_TEAM].AsArray)
                team.Add(character.AsInt);
            return team;
        }
    }

    public string SessionToken
    {
        get
        {
            return data[SESSION_TOKEN];
        }
    }

    public int RatingNormal
    {
        get
        {
            return data[RATING_NORMAL].AsInt;
        }
    }

    public int RatingRanked
    {
        get
        {
            return data[RATING_RANKED].AsInt;
        }
    }

    public int Tier
    {
        get
        {
            return data[TIER].AsInt;
        }
    }

    public bool WonToday
    {
        get
        {
            return data[WON_TODAY].AsBool;
        }
    }

    public bool RewardedLike
    {
        get
        {
            return data[REWARDED_LIKE].AsBool;
        }
    }

    public bool RewardedInvite
    {
        get
        {
            return data[REWARDED_INVITE].AsBool;
        }
    }

    public bool RewardedRate
    {
        get
        {
            return data[REWARDED_RATE].AsBool;
        }
    }
}

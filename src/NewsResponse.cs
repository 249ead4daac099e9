/*
 * Wraps one JSON news entry: title and description, an optional character and one of its skills or
 * its trait, and a list of character ids. Nested entries are wrapped the same way, so news forms a
 * tree. Each property rereads the node.
 */
using System.Collections.Generic;
using System.Linq;
using SimpleJSON;

public class NewsResponse
{
    public const string CHARACTER = "c";
    public const string SKILL = "s";
    public const string TITLE = "t";
    public const string DESCRIPTION = "d";
    public const string NESTED_NEWS = "nn";
    public const string CHARACTER_LIST = "cl";

    JSONNode data;

    public NewsResponse(JSONNode data)
    {
        this.data = data;
    }

    public string Title
    {
        get
        {
            return data[TITLE];
        }
    }

    public string Description
    {
        get
        {
            return data[DESCRIPTION];
        }
    }

    public CharacterData Character
    {
        get
        {
            // An empty character value means the entry names no character; otherwise the id
            // indexes the character container's collection directly.
            if (string.Empty == data[CHARACTER].Value)
                return null;
            return CharacterContainer.Instance.characters[data[CHARACTER].AsInt];
        }
    }

    public int CharacterId
    {
        get {
            return data[CHARACTER].AsInt;
        }
    }

    public IHasDescription Skill
    {
        get
        {
            if (Character == null || data[SKILL].Value == string.Empty)
                return null;
            // Values 0 and 1 pick the first and second skill prefab, and 2 the trait prefab; any
            // other value gives null. For example, 1 returns the Skill component on Skill2Prefab.
            switch (data[SKILL].AsInt)
            {
                case 0:
                    return Character.Skill1Prefab.GetComponent<Skill>();
                case 1:
                    return Character.Skill2Prefab.GetComponent<Skill>();
                case 2:
                    return Character.TraitPrefab.GetComponent<Trait>();
                default:
                    return null;
            }
        }
    }

    public List<NewsResponse> NestedNews
    {
        get
        {
            if (data[NESTED_NEWS].AsArray.Count == 0)
                return new List<NewsResponse>();
            // Each child node becomes a new NewsResponse, which can hold nested news of its own.
            return data[NESTED_NEWS].AsArray.Children.Select(c => new NewsResponse(c)).ToList();
        }
    }

    public List<int> CharacterIdList
    {
        get
        {
            if (data[CHARACTER_LIST].AsArray.Count == 0)
                return new List<int>();
            return data[CHARACTER_LIST].AsArray.Children.Select(id => id.AsInt).ToList();
        }
    }
}

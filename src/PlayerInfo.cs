/*
 * Persistent singleton holding the logged-in player's state: gold, session, unlocked, free and
 * disabled character ids, the chosen team and ranked rating. A character counts as available when
 * it is not disabled and is either unlocked or free. Unlocking broadcasts CHARACTER_UNLOCKED so
 * views can update.
 */
using SimpleJSON;
using System.Collections.Generic;
using System.Linq;

public class PlayerInfo : BaseBehaviour
{
    private static PlayerInfo instance;

    public static PlayerInfo Instance { get { return instance; } }

    public int Gold { get; set; }
    public string SessionToken { get; set; }
    private HashSet<int> UnlockedCharacters { get; set; }

    private int ratingRanked;
    public int RatingRanked
    {
        get
        {
            return ratingRanked;
        }
        // Moves the tier by at most one step for each assignment. Example: at tier 1 a rating of
        // 401 exceeds 400 and raises it to tier 2, unless it is already at HighestTier. At tier 2
        // a rating below 300 drops it to tier 1.
        set
        {
            ratingRanked = value;
            if (value > (Tier + 1) * 200 && Tier < RankedUtils.HighestTier)
            {
                Tier++;
            }
            else if (value < Tier * 200 - 100 && Tier > 0)
            {
                Tier--;
            }
        }
    }
    /// <summary>
    /// Rating relative to the current tier's base. Example: tier 2 with rating 350 gives 350 - 400
    /// + 100 = 50. Tier 0 returns the raw rating.
    /// </summary>
    public int RatingWithinTier
    {
        get
        {
            if (Tier == 0)
            {
                return RatingRanked;
            }
            return RatingRanked - Tier * 200 + 100;
        }
    }
    public HashSet<int> FreeCharacters { get; set; }
    public HashSet<int> DisabledCharacters { get; set; }
    public List<int> SelectedTeam { get; set; }
    public int MatchId { get; set; }
    public int Tier { get; set; }
    public bool LikedOnFB { get; set; }
    public bool InvitedFriends { get; set; }
    public bool RatedOnGoogle { get; set; }
    public bool FirstLogin { get; set; }

    public void UnlockCharacter(int id)
    {
        UnlockedCharacters.Add(id);
        Messenger<int>.Broadcast(ClientGameActions.CHARACTER_UNLOCKED, id);
    }

    /// <summary>
    /// Replaces the whole unlocked set, then adds each id through UnlockCharacter, so a broadcast
    /// goes out for each id.
    /// </summary>
    public void UnlockCharacters(ICollection<int> ids)
    {
        UnlockedCharacters = new HashSet<int>();
        foreach (var id in ids)
        {
            UnlockCharacter(id);
        }
    }

    public bool IsCharacterUnlocked(int id)
    {
        return UnlockedCharacters.Contains(id);
    }

    /// <summary>
    /// DisabledCharacters and FreeCharacters are not created in OnAwake, so they must be assigned
    /// before this is called.
    /// </summary>
    public bool IsCharacterAvailable(int id)
    {
        return !DisabledCharacters.Contains(id) && (UnlockedCharacters.Contains(id) || FreeCharacters.Contains(id));
    }

    /// <summary>
    /// Builds a new set on each read by testing every character index from CharacterContainer.
    /// </summary>
    public HashSet<int> AvailableCharacters
    {
        get
        {
            var chars = new HashSet<int>();
            for (int i = 0; i < CharacterContainer.Instance.characters.Length; i++)
            {
                if (IsCharacterAvailable(i))
                {
                    chars.Add(i);
                }
            }
            return chars;
        }
    }

    protected override void OnAwake()
    {
        base.OnAwake();

        // A duplicate from a reloaded scene destroys itself; the first instance survives scene
        // loads through DontDestroyOnLoad.
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        SelectedTeam = new List<int>();
        instance = this;
        UnlockedCharacters = new HashSet<int>();
        DontDestroyOnLoad(gameObject);
    }
}

/// <summary>
/// Shared enumerations for damage, six directions, elemental states, character kinds and statuses,
/// plus string constants naming match types.
/// </summary>
public enum DamageType { PHYSICAL, MAGICAL, TRUE }
public enum Direction { NW, NE, E, SE, SW, W }
public enum WaterElementalState { ICE, WATER, STEAM }
public enum CharacterType { UNDEAD, PLANT }
public enum CharacterStatus { BURNING, CHILLED, ELECTRIFIED, FROZEN, SNARED, STUNNED, WET }

/// <summary>
/// Match types are string constants rather than an enum, so each value is lowercase text.
/// </summary>
public static class MatchTypes {
    public const string NORMAL = "normal";
    public const string RANKED = "ranked";
    public const string SOLO_SKELETONS = "solo_skeletons";
    public const string SOLO_BOTS = "solo_bots";
    public const string CHALLENGE = "challenge";
}

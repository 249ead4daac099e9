/// <summary>
/// Rich-text pieces shared by the descriptions: allegiances, statuses, damage and healing amounts,
/// each coloured with &lt;color=#rrggbb&gt; so the wiki export can turn it into a span.
/// </summary>
public static class TextConstants
{
    /// <summary>
    /// Colour codes for the rich-text tags; descriptions only ever see them through Colored.
    /// </summary>
    private const string ALLY_COLOR = "#2e9e2e";
    private const string ENEMY_COLOR = "#c0392b";
    private const string STATUS_COLOR = "#8e44ad";
    private const string PHYSICAL_COLOR = "#e67e22";
    private const string MAGICAL_COLOR = "#2980b9";
    private const string TRUE_COLOR = "#7f8c8d";
    private const string HEAL_COLOR = "#27ae60";
    private const string CHARACTER_COLOR = "#d4ac0d";

    /// <summary>
    /// These are built once when the class is first used, so each is a finished tag string ready
    /// for string.Format.
    /// </summary>
    public static readonly string ALLY = Colored("ally", ALLY_COLOR);
    public static readonly string ENEMY = Colored("enemy", ENEMY_COLOR);
    public static readonly string BURNING = Status(CharacterStatus.BURNING);
    public static readonly string CHILLED = Status(CharacterStatus.CHILLED);
    public static readonly string ELECTRIFIED = Status(CharacterStatus.ELECTRIFIED);
    public static readonly string FROZEN = Status(CharacterStatus.FROZEN);
    public static readonly string SNARED = Status(CharacterStatus.SNARED);
    public static readonly string STUNNED = Status(CharacterStatus.STUNNED);
    public static readonly string WET = Status(CharacterStatus.WET);

    /// <summary>
    /// Wraps text in a Unity rich-text colour tag, e.g. Colored("ally", ALLY_COLOR) yields
    /// "&lt;color=" + ALLY_COLOR + "&gt;ally&lt;/color&gt;".
    /// </summary>
    private static string Colored(string text, string color)
    {
        return "<color=" + color + ">" + text + "</color>";
    }

    /// <summary>
    /// The status name in lower case, e.g. "burning".
    /// </summary>
    public static string Status(CharacterStatus status)
    {
        return Colored(status.ToString().ToLower(), STATUS_COLOR);
    }

    public static string Damage(string damage, DamageType type)
    {
        // PHYSICAL and MAGICAL get their own colours; every other damage type falls to the default
        // and gets TRUE_COLOR.
        switch (type)
        {
            case DamageType.PHYSICAL:
                return Colored(damage, PHYSICAL_COLOR);
            case DamageType.MAGICAL:
                return Colored(damage, MAGICAL_COLOR);
            default:
                return Colored(damage, TRUE_COLOR);
        }
    }

    public static string Damage(int damage, DamageType type)
    {
        // Integers print plainly, e.g. Damage(7, DamageType.PHYSICAL) wraps "7" in the physical
        // colour.
        return Damage(damage.ToString(), type);
    }

    public static string Damage(float damage, DamageType type)
    {
        // float.ToString uses the current culture, so 2.5 can print as "2,5" in some locales.
        return Damage(damage.ToString(), type);
    }

    public static string Heal(string amount)
    {
        return Colored(amount, HEAL_COLOR);
    }

    public static string Heal(float amount)
    {
        return Heal(amount.ToString());
    }

    /// <summary>
    /// A fraction as a whole percentage, e.g. 0.25 gives "25%".
    /// </summary>
    public static string Percent(float fraction)
    {
        // Math.Round rounds halves to even before the int cast, e.g. 0.125 gives 12.5 and then
        // "12%".
        return (int)System.Math.Round(fraction * 100) + "%";
    }

    public static string Caster(CharacterData caster)
    {
        // Null gives a capitalised phrase meant for the start of a sentence, unlike the lower-case
        // phrase Target gives.
        return caster == null ? "The caster" : Colored(caster.Name, CHARACTER_COLOR);
    }

    public static string Target(CharacterData target)
    {
        // Null gives "the target" for use mid-sentence; otherwise the character's name appears in
        // the character colour.
        return target == null ? "the target" : Colored(target.Name, CHARACTER_COLOR);
    }
}

/*
 * Defines the burning status. It reports CharacterStatus.BURNING, keeps a damage value and turn
 * count set in the inspector, and builds its description from TextConstants, presenting the damage
 * as magical.
 */
using UnityEngine;
using UnityEngine.Networking;

public class BurningEffect : StatusEffect {

    public override CharacterStatus Status
    {
        get
        {
            return CharacterStatus.BURNING;
        }
    }

    [SerializeField]
    private float damage;
    public float Damage
    {
        get
        {
            return damage;
        }

        set
        {
            damage = value;
        }
    }

    [SerializeField]
    private int duration;
    public int Duration
    {
        get
        {
            return duration;
        }
        set
        {
            duration = value;
        }
    }

    public override string Description
    {
        get
        {
            // The damage goes in as the float's ToString text, so a damage of 3 shows as 3.
            return string.Format("This character is {0}, taking {1} damage at the start of its turn. This effect is removed if character becomes {2}.",
                TextConstants.BURNING, TextConstants.Damage(damage.ToString(), DamageType.MAGICAL), TextConstants.WET);
        }
    }
}

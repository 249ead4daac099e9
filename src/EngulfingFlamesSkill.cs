/*
 * Supplies the name and tooltip text for a fireball attack whose damage grows with each burning
 * effect on the target.
 */
using UnityEngine;

public class EngulfingFlamesSkill : AttackSkill {

    [SerializeField] private float damagePerBurn;

    public override string Name {
        get {
            return "Engulfing Flames";
        }
    }

    public override string Description {
        get {
            // Argument {2} fills two slots, so the burning status name appears in both the bonus
            // clause and the closing sentence.
            return string.Format("Fia sends a powerful fireball that deals {0} damage increased by {1} for every {2} effect on the target.\n\nThis skill also applies {2}.", TextConstants.Damage(Damage.ToString(), DamageType), TextConstants.Damage(damagePerBurn, DamageType), TextConstants.BURNING);
        }
    }

}

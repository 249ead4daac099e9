using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A character's basic attack: damage of one type to an enemy within range. Special attacks derive
/// from it and may add effects that every hit applies.
/// </summary>
public class AttackSkill : Skill
{
    [SerializeField]
    private int range = 1;
    [SerializeField]
    private int damage;
    [SerializeField]
    private DamageType damageType;

    private List<GameObject> onHitEffectPrefabs = new List<GameObject>();

    protected override int Range { get { return range; } }

    public override string Name { get { return "Attack"; } }

    public override string Description
    {
        get { return string.Format("Deals {0} damage to an {1}.", TextConstants.Damage(Damage, DamageType), TextConstants.ENEMY); }
    }

    public int BaseDamage { get { return damage; } }

    public int Damage { get { return damage; } }

    public DamageType DamageType { get { return damageType; } }

    public void AddOnHitEffect(GameObject effectPrefab)
    {
        onHitEffectPrefabs.Add(effectPrefab);
    }

    protected override bool CanPerformImplementation(Field target, Field casterField)
    {
        return target.Character != null && target.Character.OwnerPlayer != Caster.OwnerPlayer;
    }
}

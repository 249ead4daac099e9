using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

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

    public delegate void WillDealDamageHandler(CharacterData target, Damage damage);

    /// <summary>
    /// Raised on the server before a hit lands; handlers may add to the damage (DeadlyTrait does).
    /// </summary>
    public event WillDealDamageHandler OnWillDealDamage;

    public void AddOnHitEffect(GameObject effectPrefab)
    {
        onHitEffectPrefabs.Add(effectPrefab);
    }

    protected override bool CanPerformImplementation(Field target, Field casterField)
    {
        return target.Character != null && target.Character.OwnerPlayer != Caster.OwnerPlayer;
    }

    /// <summary>
    /// Deals the damage to the character on the target field, then puts the on-hit effects on it if
    /// it survived.
    /// </summary>
    [Server]
    protected override void PerformOnServer(Field target)
    {
        CharacterData character = target.Character;
        Damage hit = new Damage();
        hit[damageType] = Damage;
        if (OnWillDealDamage != null)
        {
            OnWillDealDamage(character, hit);
        }
        character.Health.TakeDamage(hit);
        if (character.IsDead)
        {
            return;
        }
        foreach (GameObject effectPrefab in onHitEffectPrefabs)
        {
            ApplyEffect(effectPrefab, character);
        }
    }

    /// <summary>
    /// An effect of this caster on the character, spawned for every client. Prefabs without an
    /// Effect are skipped.
    /// </summary>
    [Server]
    private void ApplyEffect(GameObject effectPrefab, CharacterData character)
    {
        if (effectPrefab == null || effectPrefab.GetComponent<Effect>() == null)
        {
            return;
        }
        GameObject go = Instantiate(effectPrefab);
        Effect effect = go.GetComponent<Effect>();
        effect.Caster = Caster;
        go.GetComponent<EffectSyncVarContainer>().target = character.gameObject;
        effect.OnTargetChange(character.gameObject);
        NetworkServer.Spawn(go);
    }
}

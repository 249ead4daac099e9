using UnityEngine;

/// <summary>
/// A trait whose whole work is an effect put on its character, so the skill list shows it as an
/// effect rather than with its own description.
/// </summary>
public class ApplyEffectTrait : Trait
{
    [SerializeField]
    private string traitName;
    [SerializeField]
    private GameObject effectPrefab;

    public override string Name { get { return traitName; } }

    public override string Description { get { return effectPrefab.GetComponent<Effect>().Description; } }
}

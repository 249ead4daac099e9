using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Unity adds an InheritedVisibilityHandler to the object whenever a trait is added.
/// </summary>
[RequireComponent(typeof(InheritedVisibilityHandler))]
public abstract class Trait : BaseNetworkBehaviour, IHasDescription
{
    [SerializeField] private Sprite icon;

    public abstract string Name { get; }

    public abstract string Description { get; }

    public Sprite Icon { get { return this.icon; } }

    /// <summary>
    /// Called on the server once the trait's character has its skills; a trait hooks into them
    /// here.
    /// </summary>
    [Server]
    public virtual void Init(CharacterData character)
    {
    }
}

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
}

/*
 * A contract for anything that exposes a name, description text and a sprite icon.
 */
using UnityEngine;

public interface IHasDescription {
    string Name { get; }
    string Description { get; }
    Sprite Icon { get; }
}

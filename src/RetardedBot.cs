using UnityEngine;

/// <summary>
/// Requires a PlayerOnline component, which Unity adds when this is attached.
/// </summary>
[RequireComponent(typeof(PlayerOnline))]
public class RetardedBot : Bot {
}

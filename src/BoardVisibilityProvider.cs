/*
 * Reuses VisibilityProvider unchanged, adding no members of its own.
 */
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Unity adds a Board automatically when this component is added without one.
/// </summary>
[RequireComponent(typeof(Board))]
public class BoardVisibilityProvider : VisibilityProvider
{
}

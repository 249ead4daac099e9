/*
 * Unity component that holds an Inspector-assigned board prefab and defines no methods.
 */
using UnityEngine;

public class GameServer : BaseBehaviour
{
    [SerializeField]
    private GameObject boardPrefab;
}

/*
 * Networked behaviour that holds a board-type choice and a serialized field prefab.
 */
using UnityEngine;
using UnityEngine.Networking;

public class BoardGenerator : BaseNetworkBehaviour {

    public enum BoardType {
        RANDOM,
        V1
    }

    [SerializeField]
    private GameObject fieldPrefab;

}

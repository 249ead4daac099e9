/*
 * Destroys its own game object on wake, so it never stays in the scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class ServerStatusScreenController : BaseBehaviour
{
    [SerializeField] private Text text;

    protected override void OnAwake()
    {
        base.OnAwake();
        Destroy(gameObject);
    }
}

/*
 * Defines a wave field object that makes characters wet and lasts three turns, decremented at the
 * caster's turn start. Its facing direction is a synced variable. Setting the Direction property
 * stores the value and rotates the avatar, and clients apply it both on start and through the sync
 * hook. Moves are played on clients by queueing a coroutine that slides the avatar to a target
 * field.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Networking;

public class WaveObject : StatusFieldObject {

    [SerializeField] private int damage;
    [SerializeField] private int distancePerTurn;

    /// <summary>
    /// When the server changes this value, clients run OnDirectionSync.
    /// </summary>
    [SyncVar(hook = "OnDirectionSync")]
    private Direction direction;

    public int Damage {
        get {
            return damage;
        }
    }

    public override string Name {
        get {
            return "Wave";
        }
    }

    public override string Description {
        get {
            return "Destroys everything on its way.";
        }
    }

    public Direction Direction {
        get {
            return direction;
        }
        set {
            direction = value;
            // Rotates about Z by 120 minus 60 per enum step: value 0 gives 120°, 2 gives 0°, 3
            // gives -60°.
            avatar.transform.rotation = Quaternion.Euler(Vector3.forward * (120 - 60 * (int)direction));
        }
    }

    public override void OnStartClient() {
        base.OnStartClient();
        // Applies the value held at spawn, so a client's avatar faces the right way before any
        // later change arrives.
        OnDirectionSync(direction);
    }

    /// <summary>
    /// With a hook, UNet leaves the field unchanged, so the hook must assign through the setter to
    /// store the value and rotate.
    /// </summary>
    void OnDirectionSync(Direction dir) {
        Direction = dir;
    }

    public override HashSet<DurationType> DurationDecrementEvents {
        get {
            HashSet<DurationType> hs = new HashSet<DurationType>();
            // Only the caster's turn start reduces the three-turn duration.
            hs.Add(DurationType.START_CASTER);
            return hs;
        }
    }

    public override int GetDuration() {
        return 3;
    }

    public override CharacterStatus Status {
        get {
            return CharacterStatus.WET;
        }
    }

    [ClientRpc]
    private void RpcUpdateClientSide(GameObject target) {
        // Queues the move under the wave's name so it plays in order with other skill animations.
        ClientAnimator.Instance.EnqueueSkillAnimation(UpdateClientSide(avatar, target), Name);
    }

    [Client]
    private IEnumerator UpdateClientSide(GameObject avatar, GameObject target) {
        // Runs the move on the ClientAnimator instance and waits until the avatar reaches the
        // target's position.
        yield return ClientAnimator.Instance.StartCoroutine(MovementUtils.Move(avatar, target.transform.position));
    }
}

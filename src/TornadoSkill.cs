/*
 * Describes a tornado skill and plays its client-side effect. The server-side caller passes six
 * character and destination pairs to the RPC. The RPC drops incomplete pairs, turns the rest into
 * avatars and fields, and queues a coroutine. That coroutine spawns particles at the target and
 * moves all affected characters at once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Networking;

public class TornadoSkill : CustomRangeSkill {

    [SerializeField]
    private GameObject particles;
    [SerializeField]
    private int damage;
    [SerializeField]
    private DamageType damageType;

    public override string Name {
        get {
            return "Tornado";
        }
    }

    public override string Description {
        get {
            return string.Format("Calls a tornado that moves <b>all</b> characters from neighbour fields to the field opposite in respect to the center of the tornado.\nEnemy characters also take {0} damage.", TextConstants.Damage(damage, damageType));
        }
    }

    /// <summary>
    /// The fixed parameter list allows at most six moved characters, one per neighbour field;
    /// unused slots arrive as null.
    /// </summary>
    [ClientRpc]
    private void RpcUpdateClientSide(GameObject c1, GameObject c2, GameObject c3, GameObject c4, GameObject c5, GameObject c6, GameObject d1, GameObject d2, GameObject d3, GameObject d4, GameObject d5, GameObject d6, GameObject target) {
        List<GameObject> characters = new List<GameObject>(new GameObject[] { c1, c2, c3, c4, c5, c6 });
        List<GameObject> destinations = new List<GameObject>(new GameObject[] { d1, d2, d3, d4, d5, d6 });
        List<CharacterAvatar> _characters = new List<CharacterAvatar>();
        List<Field> _destinations = new List<Field>();
        // A pair is skipped if either half is null, so both lists grow together and stay
        // index-aligned for the coroutine.
        for (int i = 0; i < 6; i++) {
            if (characters[i] == null || destinations[i] == null)
                continue;
            _characters.Add(characters[i].GetComponent<CharacterData>().Avatar);
            _destinations.Add(destinations[i].GetComponent<Field>());
        }
        // The animation is queued under the skill name rather than started directly, so it plays
        // in order with other skill animations.
        ClientAnimator.Instance.EnqueueSkillAnimation(UpdateClientSide(Caster.Avatar, _characters, _destinations, target), Name);
    }

    [Client]
    private IEnumerator UpdateClientSide(CharacterAvatar avatar, List<CharacterAvatar> characters, List<Field> destinations, GameObject target) {

        Instantiate(particles, target.transform.position, Quaternion.identity);

        List<IEnumerator> movementCoroutines = new List<IEnumerator>();

        // Each character i moves toward destinations[i], which relies on the alignment kept when
        // the lists were built.
        for (int i = 0; i < characters.Count; i++)
            movementCoroutines.Add(MovementUtils.Move(characters[i].gameObject, destinations[i].transform.position));
        
        // All moves run in parallel, and the coroutine yields until the combined run finishes,
        // passing the caster's avatar to Run.
        ParallelCoroutine parallelMoves = new ParallelCoroutine(movementCoroutines);
        yield return parallelMoves.Run(avatar);
    }
}

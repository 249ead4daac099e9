/*
 * Holds one board character's data and links it to its field, skills, trait, health, owner and
 * client avatar. On the server, OnStartServer makes each skill and the trait from prefabs under
 * the owner's authority and stores them in synced GameObject fields. On clients, the sync hooks
 * and OnStartClient feed those values through properties that also cache the matching component,
 * so each object and its component stay paired on every peer. The Field property keeps character
 * and field pointing at each other and moves the transform. Die runs only on the server: it
 * destroys the spawned objects and asks the board to check for game end.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Networking;
using System.Collections.Generic;
using System.Linq;

[RequireComponent(typeof(Health))]
[RequireComponent(typeof(OwnedNetworkBehaviour))]
[RequireComponent(typeof(CircleCollider2D))]
public class CharacterData : BoardNetworkBehaviour
{
    /// <summary>
    /// A handler answers whether a projectile striking at the given point may hit this character.
    /// </summary>
    public delegate bool ProjectileHitDelegate(Vector3 impactPoint);

    public event ProjectileHitDelegate CanBeHitByProjectileEvent;


    /// <summary>
    /// Handlers are asked in order, and the first false answer returns false at once. With no
    /// handlers, or only true answers, the result is true; for example, if A returns true and B
    /// false, the call returns false after asking B.
    /// </summary>
    public bool CanBeHitByProjectile(Vector3 impactPoint)
    {
        if (CanBeHitByProjectileEvent == null)
        {
            return true;
        }
        foreach (var handler in CanBeHitByProjectileEvent.GetInvocationList())
        {
            if (!((ProjectileHitDelegate)handler)(impactPoint))
            {
                return false;
            }
        }
        return true;
    }

    //=========NETWORK VARIABLE============
    [SerializeField]
    [SyncVar(hook = "OnFieldChanged")]
    private GameObject field;
    //=============================================

    [SerializeField]
    private string charName;
    [SerializeField]
    private string description;
    [SerializeField]
    private GameObject movementSkillPrefab;
    [SerializeField]
    public GameObject attackSkillPrefab;
    [SerializeField]
    private GameObject traitPrefab;
    /// <summary>
    /// Only the first two entries are used: index 0 feeds Skill1 and index 1 feeds Skill2.
    /// </summary>
    [SerializeField]
    private GameObject[] skillPrefabs;
    /// <summary>
    /// Instantiated locally by Avatar; this class never spawns it over the network.
    /// </summary>
    [SerializeField]
    private GameObject clientAvatarPrefab;
    [SerializeField]
    private CharacterType[] types;

    [SerializeField]
    private bool diesWithoutGrave;

    /// <summary>
    /// A new list is built on each read, in the order Skill2, Skill1, movement, attack; empty slots
    /// come through as null entries.
    /// </summary>
    public List<Skill> Skills
    {
        get
        {
            List<Skill> skills = new List<Skill>();
            skills.Add(Skill2);
            skills.Add(Skill1);
            skills.Add(MovementSkill);
            skills.Add(AttackSkill);
            return skills;
        }
    }

    /// <summary>
    /// Set in OnAwake; the ownership properties below read through it and need OnAwake to have run.
    /// </summary>
    private OwnedNetworkBehaviour owner;

    //=========NETWORK VARIABLE============
    [SyncVar(hook = "OnMovementSkillSync")]
    private GameObject movementSkillGO;//=============================================
    private MovementSkill movementSkill;
    /// <summary>
    /// Null clears both the object and the cached component. A non-null object must carry a Skill
    /// component or an exception is thrown, and the cache then takes its MovementSkill component,
    /// which is null if the object has none.
    /// </summary>
    public GameObject MovementSkillGO {
        get
        {
            return movementSkillGO;
        }
        private set
        {
            if (value == null)
            {
                movementSkill = null;
                movementSkillGO = null;
                
            }
            else
            {
                if (value.GetComponent<Skill>() == null)
                {
                    throw new System.Exception(value
                        + " DOESNT HAVE SKILL SCRIPT ATTACHED");
                }
                movementSkillGO = value;
                movementSkill = value.GetComponent<MovementSkill>();
            }
        }
    }
    /// <summary>
    /// Setting the component routes its object through MovementSkillGO, so the object and component
    /// stay paired.
    /// </summary>
    public MovementSkill MovementSkill
    {
        get
        {
            return movementSkill;
        }
        private set
        {
            if (value == null)
            {
                MovementSkillGO = null;
            }
            else
            {
                MovementSkillGO = value.gameObject;
            }
        }
    }
    /// <summary>
    /// With a hook, the networking layer leaves the field unchanged, so this assignment both stores
    /// the new value and refreshes the cache.
    /// </summary>
    private void OnMovementSkillSync(GameObject go)
    {
        MovementSkillGO = go;
    }
	
    //=========NETWORK VARIABLE============
    [SyncVar(hook = "OnAttackSkillSync")]
    private GameObject attackSkillGO;//=============================================

    private AttackSkill attackSkill;
    /// <summary>
    /// Same pairing rule as MovementSkillGO, caching the AttackSkill component; unlike the movement
    /// slot, this setter is public.
    /// </summary>
    public GameObject AttackSkillGO
    {
        get
        {
            return attackSkillGO;
        }
        set
        {
            if (value == null)
            {
                attackSkill = null;
                attackSkillGO = null;
            }
            else
            {
                if (value.GetComponent<Skill>() == null)
                {
                    throw new System.Exception(value
                        + " DOESNT HAVE SKILL SCRIPT ATTACHED");
                }
                attackSkillGO = value;
                attackSkill = value.GetComponent<AttackSkill>();
            }
        }
    }
    public AttackSkill AttackSkill
    {
        get
        {
            return attackSkill;
        }
        private set
        {
            if (value == null)
            {
                AttackSkillGO = null;
            }
            else
            {
                AttackSkillGO = value.gameObject;
            }
        }
    }
    public void OnAttackSkillSync(GameObject go)
    {
        AttackSkillGO = go;
    }



    //=========NETWORK VARIABLE============
    [SyncVar(hook = "OnTraitSync")]
    private GameObject traitGO;//=============================================
    private Trait trait;
    /// <summary>
    /// Here the required component is Trait itself, so a non-null value always leaves a non-null
    /// cache.
    /// </summary>
    public GameObject TraitGO
    {
        get
        {
            return traitGO;
        }
        private set
        {
            if (value == null)
            {
                traitGO = null;
                trait = null;
            }
            else
            {
                if (value.GetComponent<Trait>() == null)
                {
                    throw new System.Exception(value
                        + " DOESNT HAVE TRAIT SCRIPT ATTACHED");
                }
                traitGO = value;
                trait = value.GetComponent<Trait>();
            }
        }
    }

    /// <summary>
    /// Reads from the prefab asset rather than the spawned trait, so it works before OnStartServer
    /// and needs traitPrefab to be set.
    /// </summary>
    public Trait TraitPrefab {
        get
        {
            return traitPrefab.GetComponent<Trait>();
        }
    }

    public Trait Trait
    {
        get
        {
            return trait;
        }        
        private set
        {
            if (value == null)
            {
                TraitGO = null;
            }
            else
            {
                TraitGO = value.gameObject;
            }


        }
    }
    public void OnTraitSync(GameObject go)
    {
        TraitGO = go;
    }


    //=========NETWORK VARIABLE============
    [SyncVar(hook = "OnSkill1Sync")]
    private GameObject skill1GO;//=============================================
    private Skill skill1;
    /// <summary>
    /// Caches the general Skill component, so any kind of skill fits this slot.
    /// </summary>
    public GameObject Skill1GO
    {
        get
        {
            return skill1GO;
        }
        set
        {
            if (value == null)
            {
                skill1GO = null;
                skill1 = null;
            }
            else
            {
                if (value.GetComponent<Skill>() == null)
                {
                    throw new System.Exception(value
                        + " DOESNT HAVE SKILL SCRIPT ATTACHED");
                }
                skill1GO = value;
                skill1 = value.GetComponent<Skill>();
            }
        }
    }

    public Skill Skill1
    {
        get
        {
            return skill1;
        }
        private set
        {
            if (value == null)
            {
                Skill1GO = null;
            }
            else
            {
                Skill1GO = value.gameObject;
            }
        }
    }//aka get value

    /// <summary>
    /// An empty prefab array gives null, as does an entry at index 0 with no Skill component.
    /// </summary>
    public Skill Skill1Prefab {
        get
        {
            if (skillPrefabs.Length > 0)
            {
                return skillPrefabs[0].GetComponent<Skill>();
            }
            else
            {
                return null;
            }
        }
    }

    public void OnSkill1Sync(GameObject go)
    {
        Skill1GO = go;
    }


    //=========NETWORK VARIABLE============
    [SyncVar(hook = "OnSkill2Sync")]
    private GameObject skill2GO;//=============================================
    private Skill skill2;
    public GameObject Skill2GO
    {
        get
        {
            return skill2GO;
        }
        set
        {
            if (value == null)
            {
                skill2GO = null;
                skill2 = null;
            }
            else
            {
                if (value.GetComponent<Skill>() == null)
                {
                    throw new System.Exception(value
                        + " DOESNT HAVE SKILL SCRIPT ATTACHED");
                }
                skill2GO = value;
                skill2 = value.GetComponent<Skill>();
            }
        }
    }

    public Skill Skill2
    {
        get
        {
            return skill2;
        }
        private set
        {
            if (value == null)
            {
                Skill2GO = null;
            }
            else
            {
                Skill2GO = value.gameObject;
            }
        }
    }

    /// <summary>
    /// Needs at least two prefabs; with a single entry it returns null while Skill1Prefab still has
    /// a value.
    /// </summary>
    public Skill Skill2Prefab
    {
        get
        {
            if (skillPrefabs.Length > 1)
            {

                return skillPrefabs[1].GetComponent<Skill>();
            }
            else
            {
                return null;
            }
        }
    }

    public void OnSkill2Sync(GameObject go)
    {

        Skill2GO = go;
    }


    //=========NETWORK VARIABLE============
    [SyncVar(hook = "OnSkill3Sync")]
    private GameObject skill3GO;//=============================================
    private Skill skill3;
    /// <summary>
    /// Same pairing rule as Skill1GO, for the third slot.
    /// </summary>
    public GameObject Skill3GO
    {
        get
        {
            return skill3GO;
        }
        private set
        {
            if (value == null)
            {
                skill3GO = null;
                skill3 = null;
            }
            else
            {
                if (value.GetComponent<Skill>() == null)
                {
                    throw new System.Exception(value
                        + " DOESNT HAVE SKILL SCRIPT ATTACHED");
                }
                skill3GO = value;
                skill3 = value.GetComponent<Skill>();
            }
        }
    }


    public Skill Skill3
    {
        get
        {
            return skill3;
        }
        private set
        {
            if (value == null)
            {
                Skill3GO = null;
            }
            else
            {
                Skill3GO = value.gameObject;
            }
        }
    }


    public void OnSkill3Sync(GameObject go)
    {
        Skill3GO = go;
    }


    

    /// <summary>
    /// Null when no field object is synced; otherwise the Field component of that object.
    /// </summary>
    public Field Field
    {
        get
        {
            if (field == null)
            {
                return null;
            }
            return field.GetComponent<Field>();
        }
        set
        {

            // For example, placing a fresh character on field F calls F.SetCharacter(this, F),
            // while moving from E to F clears E.Character and calls F.SetCharacter(this, E).
            Field oldField = Field;
            if (Field != null)
            { //remove oneself from the field before moving...
                // The old field is released only if it still points at this character, so a field
                // already taken over by another character keeps it.
                if (Field.Character == this)
                {
                    Field.Character = null;

                }
            }
            else
            { //there was no field? then it is initialized from the new field...
                oldField = value;
            }
            // On the server, writing the SyncVar sends the new field to clients; setting null
            // takes the character off the board without moving its transform.
            field = value == null ? null : value.gameObject;
            if (Field != null)
            {
                // A field that already holds this character is not set again.
                if (Field.Character != this)
                {
                    Field.SetCharacter(this, oldField);
                }
                // The character snaps to the field's position.
                transform.position = field.transform.position;
            }            
        }
    }

    /// <summary>
    /// False when no owner player is set; otherwise true only during that player's turn.
    /// </summary>
    public bool CanAct
    {
        get
        {
            return owner.OwnerPlayer != null && owner.OwnerPlayer.IsMyTurn;
        }
    }

    /// <summary>
    /// Health of 0 or below counts as dead; Die is a separate server call and is not triggered
    /// here.
    /// </summary>
    public bool IsDead
    {
        get
        {
            return Health.CurrentValue <= 0;
        }
    }

    public string Name
    {
        get { return charName; }
    }

    public string Description
    {
        get { return description; }
    }

    public PlayerOnline OwnerPlayer { get { return owner.OwnerPlayer; } }
    public bool IsOwnedByLocalPlayer { get { return owner.IsOwnedByLocalPlayer; } }
    public GameObject PlayerGO { get { return owner.PlayerGO; } }

    


    private CharacterAvatar characterAvatar;
    /// <summary>
    /// The avatar is made on the first read on whichever peer reads it and is linked back to this
    /// character; later reads reuse that instance.
    /// </summary>
    public CharacterAvatar Avatar
    {
        get
        {

            if (characterAvatar == null)
            {
                characterAvatar = Instantiate(clientAvatarPrefab).GetComponent<CharacterAvatar>();
                characterAvatar.Character = this;
            }
            return characterAvatar;
        }
    }

    /// <summary>
    /// Reads the prefab's component without instantiating anything.
    /// </summary>
    public CharacterAvatar AvatarPrefab
    {
        get
        {
            return clientAvatarPrefab.GetComponent<CharacterAvatar>();
        }
    }


    private Health health;
    public Health Health
    {
        get
        {
            return health;
        }
    }

    /// <summary>
    /// Returns the serialized array itself, so callers see changes made to it, and Add through the
    /// collection throws because arrays have a fixed size.
    /// </summary>
    public ICollection<CharacterType> Types
    {
        get
        {
            return types;
        }
    }

    /// <summary>
    /// Searches the status effects found on the avatar, so calling it creates the avatar if none
    /// exists yet.
    /// </summary>
    public bool IsUnderStatus(CharacterStatus status)
    {
        return Effect.GetEffects<StatusEffect>(Avatar).Any((effect) => {return effect.Status == status; });
    }

    /// <summary>
    /// Caches the components guaranteed by RequireComponent, after base.OnAwake has run.
    /// </summary>
    protected override void OnAwake()
    {
        base.OnAwake();
        owner = GetComponent<OwnedNetworkBehaviour>();
        health = GetComponent<Health>();
    }

    #region Death
    /// <summary>
    /// Hands the dissolve coroutine to the client animator, labelled with the character's name.
    /// </summary>
    [ClientRpc]
    void RpcOnDeath()
    {
        ClientAnimator.Instance.EnqueueSkillAnimation(ClientDeathAnimation(characterAvatar), "DEATH " + Name);
    }



    /// <summary>
    /// Clients play the death; the character leaves its field and is removed from play with its
    /// skills and trait, and the board checks whether a side has lost.
    /// </summary>
    [Server]
    public void Die()
    {
        // The RPC goes out before the object is destroyed, since a destroyed object can no longer
        // receive it.
        RpcOnDeath();
        // Clearing Field releases the board slot through the Field setter.
        Field = null;
        // The skill and trait objects are separate network objects, so each is destroyed on its
        // own; empty slots are skipped.
        foreach (GameObject go in new[] { movementSkillGO, attackSkillGO, skill1GO, skill2GO, skill3GO, traitGO })
        {
            if (go != null)
            {
                NetworkServer.Destroy(go);
            }
        }
        NetworkServer.Destroy(gameObject);
        // The board is notified only when it exists, and it is marked changed before the game-end
        // check.
        if (Board.Instance != null)
        {
            Board.Instance.MarkChanged();
            Board.Instance.CheckGameEnd();
        }
    }

    /// <summary>
    /// Each avatar material is greyed and given the death dissolve texture and glow. The blend then
    /// rises by deltaTime/2 each frame and is clamped at exactly 1, so the dissolve takes about two
    /// seconds: at 60 fps each step adds about 0.0083. The avatar object is destroyed once the
    /// blend reaches 1.
    /// </summary>
    [Client]
    IEnumerator ClientDeathAnimation(CharacterAvatar avatar)
    {

        List<Material> materials = avatar.Materials;
        foreach (Material m in materials) {
            m.SetVector(ShaderFields.HSBC, new Vector4(0, 0, 0.5f, 0.5f));

            // DEATH
            m.SetTexture(ShaderFields.DISSOLVE_TEXTURE, PrefabContainer.Instance.deathDissolveTexture);
			m.SetColor(ShaderFields.DISSOLVE_COLOR, PrefabContainer.Instance.deathDissolveGlow);
        }
        float dissolve = 0;
        while (dissolve < 1)
        {
            dissolve = Mathf.Min(dissolve + Time.deltaTime / 2.0f, 1);
            foreach (Material m in materials)
            {
                m.SetFloat(ShaderFields.DISSOLVE_BLEND, dissolve);
            }
            yield return null;
        }
        Destroy(avatar.gameObject);

    }
    #endregion

    /// <summary>
    /// The character's skills and trait are made from its prefabs, naming it as their caster, and
    /// spawned so that its owner's client may use them. The owner must be set before the spawn.
    /// </summary>
    public override void OnStartServer()
    {
        base.OnStartServer();
        // These setters run on the server, so each assignment also writes the SyncVar for clients.
        MovementSkillGO = SpawnSkill(movementSkillPrefab);
        AttackSkillGO = SpawnSkill(attackSkillPrefab);
        // A missing prefab entry leaves its slot null; entries past the second are not spawned.
        if (skillPrefabs != null && skillPrefabs.Length > 0)
        {
            Skill1GO = SpawnSkill(skillPrefabs[0]);
        }
        if (skillPrefabs != null && skillPrefabs.Length > 1)
        {
            Skill2GO = SpawnSkill(skillPrefabs[1]);
        }
        if (traitPrefab != null)
        {
            TraitGO = SpawnOwned(Instantiate(traitPrefab));
            // Init gets this character only after the trait is spawned and stored, so Trait is
            // non-null here.
            Trait.Init(this);
        }
    }

    /// <summary>
    /// A null prefab gives a null slot. Otherwise the copy is told its caster, takes the cost from
    /// the prefab's own container, and is spawned under the owner.
    /// </summary>
    private GameObject SpawnSkill(GameObject prefab)
    {
        if (prefab == null)
        {
            return null;
        }
        GameObject go = Instantiate(prefab);
        SkillSyncVarContainer syncVars = go.GetComponent<SkillSyncVarContainer>();
        syncVars.CasterGO = gameObject;
        syncVars.Cost = prefab.GetComponent<SkillSyncVarContainer>().Cost;
        // No use of the new skill is under way.
        syncVars.PerformFinished = true;
        return SpawnOwned(go);
    }

    /// <summary>
    /// Spawns the object with the client authority of this character's owner where the owner has a
    /// client; the character itself is spawned this way too.
    /// </summary>
    [Server]
    public GameObject SpawnOwned(GameObject go)
    {
        PlayerOnline ownerPlayer = OwnerPlayer;
        // Without an owning player or its client connection, the object is spawned with no client
        // authority.
        if (ownerPlayer != null && ownerPlayer.connectionToClient != null)
        {
            NetworkServer.SpawnWithClientAuthority(go, ownerPlayer.connectionToClient);
        }
        else
        {
            NetworkServer.Spawn(go);
        }
        return go;
    }

    public override void OnStartClient()
    {
        base.OnStartClient();        
        // Only a character already on a field at start-up is turned here; later first placements
        // are turned in OnFieldChanged.
        if (field != null && Board.Instance != null) {
            TurnAvatarTowardsBoardCenter();
        }
        // Hooks do not run for the initial state, so the synced values are pushed through their
        // properties by hand to fill the cached components.
        OnFieldChanged(field);
        MovementSkillGO = movementSkillGO;
        AttackSkillGO = attackSkillGO;
        Skill1GO = skill1GO;
        Skill2GO = skill2GO;
        Skill3GO = skill3GO;       
        TraitGO = traitGO;


        // Every client, a host included, disables the character's 2D collider.
        GetComponent<Collider2D>().enabled = false;

        name = Name; //helpful for server debugging
    }

	/// <summary>
	/// Places the avatar on the field and mirrors its texture when the avatar stands right of the
	/// board's centre. For example, a field at x 3 with the board at x 0 gives scale (-1, 1, 1),
	/// while avatars on the left keep their scale.
	/// </summary>
	[Client]
	private void TurnAvatarTowardsBoardCenter() {
		Avatar.transform.position = field.transform.position;
		if (Board.Instance != null) {
			if (Avatar.transform.position.x > Board.Instance.transform.position.x) {
				Avatar.Texture.transform.localScale = new Vector3 (-1, 1, 1);
			}
		}
	}

    /// <summary>
    /// A first placement from no field also turns the avatar. In every case the new value is stored
    /// through the Field setter, which keeps field and character linked on this client.
    /// </summary>
    private void OnFieldChanged(GameObject field)
    {
        if (this.field == null && field != null)
        {
            Field = field.GetComponent<Field>();
			TurnAvatarTowardsBoardCenter();
        }
        Field = field == null ? null : field.GetComponent<Field>();
    }
}

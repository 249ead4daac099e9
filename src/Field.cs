using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Networking;

/// <summary>
/// Represents the field of the game board. Each field has up to 6 
/// neighbours, one on each edge.
/// </summary>
public class Field : BoardNetworkBehaviour
{

    #region Class member


    [SerializeField]
    [SyncVar]
    private GameObject characterGO;
    [SerializeField]
    [SyncVar]
    private GameObject fObjectGO;

    /** References to neighbouring fields (if any). To access them, use the [] operator */
    [SyncVar(hook = "OnNwNeighbourChange")]
    [SerializeField]
    private GameObject nwNeighbour;
    [SerializeField]
    [SyncVar(hook = "OnNeNeighbourChange")]
    private GameObject neNeighbour;
    [SerializeField]
    [SyncVar(hook = "OnENeighbourChange")]
    private GameObject eNeighbour;
    [SyncVar(hook = "OnSeNeighbourChange")]
    [SerializeField]
    private GameObject seNeighbour;
    [SyncVar(hook = "OnSwNeighbourChange")]
    [SerializeField]
    private GameObject swNeighbour;
    [SyncVar(hook = "OnWNeighbourChange")]
    [SerializeField]
    private GameObject wNeighbour;

    /// <summary>
    /// UNET does not assign a hooked SyncVar on the client, so OnIsBlockedChange must store the
    /// value itself.
    /// </summary>
    [SyncVar(hook = "OnIsBlockedChange")]
    private bool isBlocked;

    /** The list of obstacles present on this field */
    private SyncListBool obstacles = new SyncListBool { false, false, false, false, false, false };

    private BFS bfs;
    /// <summary>
    /// The Board.TimesChanged value when bfs was last built. A newer count means the cached
    /// distances are stale.
    /// </summary>
    private int timesChanged;

    /**
     * The id of the texture the field uses. Random values will be translated to usable ids.
     */
    [SyncVar(hook = "OnTextureIDChange")]
    private int textureID;

    /**
     * Textures the field can use if it is transitable for Characters
     */
    [SerializeField]
    private Sprite[] enterableTextures;

    /**
     * Textures the field can use if it can't be used by characters as path.
     */
    [SerializeField]
    private Sprite[] nonEnterableTextures;

    /**
     * Prefab of the global obstacle avatar.
     */
    [SerializeField]
    private GameObject obstaclePrefab;

    /**
     * Range indicators, one per edge
     */
    [SerializeField]
    private SpriteRenderer[] rangeIndicators;

    private GameObject[] obstacleGOs;

    /// <summary>
    /// Static, so the count is shared by every Field in this process and only advances in
    /// OnStartClient.
    /// </summary>
    private static int counter = 0;

    #endregion

    #region Public API
    public bool IsBlocked
    {
        get { return isBlocked; }
    }

    /// <summary>
    /// With changeTexture false the sprite keeps showing the old state until something calls
    /// RefreshTexture.
    /// </summary>
    public void SetBlocked(bool blocked, bool changeTexture)
    {
        isBlocked = blocked;
        if (changeTexture) RefreshTexture();
    }

    /// <summary>
    /// This getter builds the BFS only once and never checks Board.TimesChanged; Distance rebuilds
    /// it when the board has changed.
    /// </summary>
    public BFS BFS
    {
        get
        {
            if (bfs == null)
                bfs = new BFS(this);
            return bfs;
        }
    }

    public int TextureID
    {
        get
        {
            // The raw id is reduced on every read, so any non-negative value maps to a valid
            // index, e.g. 7 with 3 non-enterable textures gives 1. Both arrays must be non-empty,
            // or % throws DivideByZeroException.
            return IsBlocked ? textureID % nonEnterableTextures.Length : textureID % enterableTextures.Length;
        }
        set
        {
            // Stored unreduced, so toggling IsBlocked picks from the other array with the same raw
            // id.
            textureID = value;
            RefreshTexture();
        }
    }

    /**
     * Returns the character standing on this field or null if no char
     * currently occupies this field. Set it to a character object to 
     * move it to this field instead.
     * 
     * Set null to get an empty field.
     */
    public CharacterData Character
    {
        get
        {
            if (characterGO == null)
                return null;
            return characterGO.GetComponent<CharacterData>();
        }
        set
        {
            if (value == null)
            {
                characterGO = null;
                return;
            }
            SetCharacter(value, value.Field);
        }
    }

    public void SetCharacter(CharacterData character, Field sourceField)
    {
        if (character == null)
        {
            characterGO = null;
            return;
        }

        characterGO = character.gameObject;

        // Keeps the link two-way: afterwards the character's Field is this field.
        if (Character.Field != this)
            Character.Field = this; // set character's field to proper value
    }

    /**
     * Returns the object placed on this field or null if there is none.
     */
    public FieldObject FieldObject
    {
        get
        {
            if (fObjectGO == null)
                return null;
            return fObjectGO.GetComponent<FieldObject>();
        }
    }

    public ICollection<Field> Neighbours
    {
        get
        {
            List<Field> result = new List<Field>();
            // The order is NW, NE, E, SE, SW, W with missing neighbours skipped, so a list index
            // does not equal a Direction.
            if (this[Direction.NW] != null) result.Add(this[Direction.NW]);
            if (this[Direction.NE] != null) result.Add(this[Direction.NE]);
            if (this[Direction.E] != null) result.Add(this[Direction.E]);
            if (this[Direction.SE] != null) result.Add(this[Direction.SE]);
            if (this[Direction.SW] != null) result.Add(this[Direction.SW]);
            if (this[Direction.W] != null) result.Add(this[Direction.W]);
            return result;
        }
    }

    /**
     * Per default all neighbour-references are null. Since fields have no idea where
     * their neighbours are actually located, it is the job they have to be set correctly.
     * It can be done independently from left-side to right-side, as the set-operation
     * ensures consistence of bidirectional neighbour-connections.
     */
    public Field this[Direction dir]
    {
        get
        {
            switch (dir)
            {
                case Direction.NW:
                    if (nwNeighbour == null) return null;
                    return nwNeighbour.GetComponent<Field>();
                case Direction.NE:
                    if (neNeighbour == null) return null;
                    return neNeighbour.GetComponent<Field>();
                case Direction.E:
                    if (eNeighbour == null) return null;
                    return eNeighbour.GetComponent<Field>();
                case Direction.SE:
                    if (seNeighbour == null) return null;
                    return seNeighbour.GetComponent<Field>();
                case Direction.SW:
                    if (swNeighbour == null) return null;
                    return swNeighbour.GetComponent<Field>();
                case Direction.W:
                    if (wNeighbour == null) return null;
                    return wNeighbour.GetComponent<Field>();
                default:
                    return null;
            }
        }
        set
        {
            GameObject neighbourGO;
            if (value == null)
            {
                neighbourGO = null;
            }
            else
            {
                neighbourGO = value.gameObject;
            }
            switch (dir)
            {
                case Direction.NW:
                    nwNeighbour = neighbourGO;
                    break;
                case Direction.NE:
                    neNeighbour = neighbourGO;
                    break;
                case Direction.E:
                    eNeighbour = neighbourGO;
                    break;
                case Direction.SE:
                    seNeighbour = neighbourGO;
                    break;
                case Direction.SW:
                    swNeighbour = neighbourGO;
                    break;
                case Direction.W:
                    wNeighbour = neighbourGO;
                    break;
            }
            //Assure bidirectionality
            if (value != null && value[dir.Opposite()] != this)
                value[dir.Opposite()] = this;
        }
    }

    /**
     * Returns the distance to a certain field
     * 
     * @param f Field to measure the distance
     * @param method Method to measure the distance for pathfinding
     */
    public int Distance(Field f, DistanceMeasureMethod method)
    {
        // The cache is rebuilt whenever the board has changed since it was built.
        if (bfs == null || Board.TimesChanged > timesChanged)
        {
            bfs = new BFS(this);
            timesChanged = Board.TimesChanged;
        }
        return bfs.Distance(f, method);
    }

    /**
     * Returns if the path in the given direction is clear
     */
    public bool IsPathClear(Direction dir)
    {
        // obstacles needs one entry per Direction, in enum order.
        return !obstacles[(int)dir];
    }

    /**
     * Returns if the Path to another field is clear
     */
    public bool IsPathClear(Field field)
    {
        // This assumes Direction values run 0..n-1. A field that is not a neighbour yields false.
        for (int i = 0; i < System.Enum.GetValues(typeof(Direction)).Length; i++)
            if (field == this[(Direction)i])
                return !obstacles[i];
        return false;
    }


    /// <summary>
    /// Goes through the property so the value is stored (hooks must assign) and the sprite is
    /// refreshed.
    /// </summary>
    private void OnTextureIDChange(int id)
    {
        TextureID = id;
    }

    private void OnIsBlockedChange(bool isBlocked)
    {
        this.isBlocked = isBlocked;
    }

    /**
     * Updates texture according to {@link #textureID}
     */
    private void RefreshTexture()
    {
        GetComponent<SpriteRenderer>().sprite =
            IsBlocked ? nonEnterableTextures[TextureID] : enterableTextures[TextureID];
    }

    public override void OnStartClient()
    {
        base.OnStartClient();
        // UNET fires no hooks for the state sent at spawn. Running them here stores the neighbours
        // through the indexer and rebuilds the back-links on this client.
        OnNwNeighbourChange(nwNeighbour);
        OnNeNeighbourChange(neNeighbour);
        OnENeighbourChange(eNeighbour);
        OnSeNeighbourChange(seNeighbour);
        OnSwNeighbourChange(swNeighbour);
        OnWNeighbourChange(wNeighbour);
        RefreshTexture();
        foreach (var item in rangeIndicators)
        {
            item.enabled = false;
        }
        name = "Field" + counter++;
    }

    private void OnNwNeighbourChange(GameObject n)
    {
        // Goes through the indexer so the field is assigned and the neighbour links back to this
        // one.
        this[Direction.NW] = (n == null) ? null : n.GetComponent<Field>();
    }
    private void OnNeNeighbourChange(GameObject n)
    {
        this[Direction.NE] = (n == null) ? null : n.GetComponent<Field>();
    }
    private void OnENeighbourChange(GameObject n)
    {
        this[Direction.E] = (n == null) ? null : n.GetComponent<Field>();
    }
    private void OnSeNeighbourChange(GameObject n)
    {
        this[Direction.SE] = (n == null) ? null : n.GetComponent<Field>();
    }
    private void OnSwNeighbourChange(GameObject n)
    {
        this[Direction.SW] = (n == null) ? null : n.GetComponent<Field>();
    }
    private void OnWNeighbourChange(GameObject n)
    {
        this[Direction.W] = (n == null) ? null : n.GetComponent<Field>();
    }

    public void ShowRangeIndicator(Direction dir)
    {
        // rangeIndicators needs one renderer per Direction, in enum order.
        rangeIndicators[(int)dir].enabled = true;
    }

    public void HideRangeIndicator(Direction dir)
    {
        rangeIndicators[(int)dir].enabled = false;
    }

    #endregion
}

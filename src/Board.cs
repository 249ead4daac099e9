using Facebook.Unity;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SimpleJSON;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

/// <summary>
/// Unity adds these components when the script is attached, so GetComponent calls here do not need
/// null checks.
/// </summary>
[RequireComponent(typeof(VisibilityProvider), typeof(SpriteRenderer), typeof(BoardGenerator), typeof(TurnHandler))]
public class Board : BaseNetworkBehaviour
{
    public enum MatchStatus
    {
        INITIAL = 0,
        ONE_CONNECTED = 1,
        TWO_CONNECTED = 2,
        STARTED = 3,
        FINISHED = 4
    };

    #region Networked variables
    [SyncVar(hook = "OnStatusChange")]
    private MatchStatus status;
    [SyncVar(hook = "OnTypeChange")]
    private string matchType;
    [SyncVar]
    private GameObject westPlayerGO;
    [SyncVar]
    private GameObject eastPlayerGO;
    #endregion

    [SerializeField]
    private Sprite[] boardBackgrounds;
    [SerializeField]
    private GameObject loadingScreenPrefab;

    // tutorial
    [Header("Skeleton tutorial"), Space]
    [SerializeField]
    private CharacterData skeletonPrefab;
    [SerializeField]
    private PlayerOnline skeletonBotPrefab;

    // modes:
    // SKELETONS TUTORIAL
    [Header("Bot tutorial"), Space]
    [SerializeField]
    private PlayerOnline botPrefab;
    [SerializeField]
    private SkeletonsModeController skeletonModeController;

    // reconnect
    [Header("Reconnect"), Space]
    [SerializeField]
    private PlayerOnline idlePlayerPrefab;

    // All instances will have the same value
    private static Board instance;
    public static Board Instance { get { return instance; } }

    public override void OnStartClient()
    {
        base.OnStartClient();
        // Only the first Board becomes the instance; any later one destroys itself.
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;

        // Hooks do not fire for the state a client receives when it joins, so they are run once
        // here with the current values.
        OnStatusChange(Status);
        OnTypeChange(matchType);

    }

    private TurnHandler turnHandler;

    // used as synchronizer on rematch
    [SyncVar]
    private int timesChanged;
    public int TimesChanged { get { return this.timesChanged; } }

    #region  get/set vars
    public MatchStatus Status
    {
        get { return status; }
        set { status = value; }
    }

    public string Type
    {
        get { return this.matchType; }
        set
        {
            this.matchType = value;
            // The enum value is used as an index, so boardBackgrounds needs an entry for every
            // BoardType value.
            this.GetComponent<SpriteRenderer>().sprite = this.boardBackgrounds[(int)this.BoardTypeFromMatchType(this.matchType)];
        }
    }

    public PlayerOnline WestPlayer
    {
        get
        {
            if (westPlayerGO == null) return null;
            return westPlayerGO.GetComponent<PlayerOnline>();
        }

        private set
        {
            if (value == null)
            {
                westPlayerGO = null;
                return;
            }
            westPlayerGO = value.gameObject;
            return;
        }
    }

    public PlayerOnline EastPlayer
    {
        get
        {
            if (eastPlayerGO == null) return null;
            return eastPlayerGO.GetComponent<PlayerOnline>();
        }

        private set
        {
            if (value == null)
            {
                eastPlayerGO = null;
                return;
            }
            eastPlayerGO = value.gameObject;
            return;
        }
    }

    public TurnHandler TurnHandler { get { return this.turnHandler; } }
    #endregion

    protected override void OnAwake()
    {
        base.OnAwake();
        this.turnHandler = this.GetComponent<TurnHandler>();
    }

    private BoardGenerator.BoardType BoardTypeFromMatchType(string matchType)
    {
        switch (matchType)
        {
            case "normal":
            case "ranked":
            case "solo_skeletons":
            case "solo_bots":
            case "challenge":
                return BoardGenerator.BoardType.V1;
            default:
                // Unknown or null match types also get the V1 board.
                return BoardGenerator.BoardType.V1;
        }
    }

    /// <summary>
    /// The size shrinks as the screen gets wider: 16:9 gives about 12.01 and 4:3 about 14.54.
    /// </summary>
    private float CameraSize {  get { return (float)Screen.width/Screen.height*-5.68f + 22.11f;  } }

    //return prefab based on local var match type
    private GameObject ModeControllerPrefab
    {
        get
        {
            switch (this.matchType)
            {
                case "solo_skeletons": return skeletonModeController.gameObject;
                case "solo_bots": return null;
                default:
                    return null;
            }
        }
    }

    GameObject modeController;

    private bool dragging;
    private Vector3 lastMousePos;
    private float originalX;
    private float originalY;

    /// <summary>
    /// This is how much narrower the current half-width is than at full zoom-out (1.5 ×
    /// CameraSize). With CameraSize 12 on 16:9 it is 32 − 21.33 ≈ 10.67, and it is 0 when fully
    /// zoomed out.
    /// </summary>
    private float MaxCameraHDelta {
        get {
            var maxCameraSize = this.CameraSize*1.5f;
            var maxCameraWidth = maxCameraSize * Screen.width / Screen.height;
            var currentCameraSize = Camera.main.orthographicSize;
            var currentCameraWidth = currentCameraSize * Screen.width / Screen.height;
            return maxCameraWidth-currentCameraWidth;
        }
    }

    /// <summary>
    /// This is the vertical counterpart. It is 0 at full zoom-out, so the camera then stays on
    /// originalY.
    /// </summary>
    private float MaxCameraVDelta
    {
        get {
            var maxCameraSize = this.CameraSize*1.5f;
            var currentCameraHeight = Camera.main.orthographicSize;
            return maxCameraSize - currentCameraHeight;
        }
    }

    protected virtual void Update()
    {
        if (TipDialogController.Instance.IsShown || MordaController.Instance.IsShown)
            return;
        if (Input.touchCount == 2)
        {
            Touch touchZero = Input.GetTouch(0);
            Touch touchOne = Input.GetTouch(1);

            // Find the position in the previous frame of each touch.
            Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
            Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

            // Find the magnitude of the vector (the distance) between the touches in each frame.
            float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
            float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;

            // Find the difference in the distances between each frame.
            float deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;

            Camera camera = Camera.main;
            if (Camera.main.orthographic)
            {
                // ... change the orthographic size based on the change in distance between the touches.
                Camera.main.orthographicSize += deltaMagnitudeDiff * 0.5f * Time.deltaTime;

                // Keep the orthographic size within the zoom limits.
                Camera.main.orthographicSize = Mathf.Max(this.CameraSize*0.66f, Mathf.Min(Camera.main.orthographicSize, this.CameraSize*1.5f));
                // Zooming changes the pan limits, so the position is clamped again.
                Camera.main.transform.position = new Vector3(
                    Mathf.Max(this.originalX-MaxCameraHDelta, Mathf.Min(this.originalX+MaxCameraHDelta, Camera.main.transform.position.x)),
                    Mathf.Max(this.originalY-MaxCameraVDelta, Mathf.Min(this.originalY+MaxCameraVDelta, Camera.main.transform.position.y)),
                    Camera.main.transform.position.z
                );
            }
        }
        else
        {
            // Panning stops while something is being dragged, so a drag never moves the board as
            // well.
            if (Input.GetMouseButtonUp(0) || Controller.Instance.DragSource != null)
            {
                dragging = false;
            }

            if (dragging)
            {
                Camera.main.transform.position = new Vector3(
                    Mathf.Max(this.originalX-MaxCameraHDelta, Mathf.Min(this.originalX+MaxCameraHDelta, Camera.main.transform.position.x + (lastMousePos - Camera.main.ScreenToWorldPoint(Input.mousePosition)).x)),
                    Mathf.Max(this.originalY-MaxCameraVDelta, Mathf.Min(this.originalY+MaxCameraVDelta, Camera.main.transform.position.y + (lastMousePos - Camera.main.ScreenToWorldPoint(Input.mousePosition)).y)),
                    Camera.main.transform.position.z
                );
                // Sample again after moving, so the next frame's offset is measured from the new
                // camera position.
                lastMousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            }

            if (Input.GetMouseButtonDown(0) && Controller.Instance.DragSource == null)
            {
                dragging = true;
                lastMousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            }
        }
    }

    public PlayerOnline Other(PlayerOnline player)
    {
        // Any player that is not WestPlayer, including null, gets WestPlayer back.
        return (WestPlayer == player) ? EastPlayer : WestPlayer;
    }


    /**
     * SERVER
     */
    [Header("Server"), Space]
    [SerializeField]
    private int winGold = 10;
    [SerializeField]
    private int rankedRatingChange = 25;
    // PickBanController counts down this long after the last pick before the board shows.
    [SerializeField]
    private float draftEndDelay = 10;

    /// <summary>
    /// One side of the ranked draft: what it may pick, what it banned and picked, where its team
    /// stands.
    /// </summary>
    private class DraftSide
    {
        public HashSet<int> available;
        public List<int> bans = new List<int>();
        public List<int> picks = new List<int>();
        public IList<Field> fields;
    }

    private Dictionary<PlayerOnline, DraftSide> draft;

    private PlayerOnline[] Players { get { return new[] { WestPlayer, EastPlayer }; } }

    /// <summary>
    /// Sets up a match between two players. In the solo modes a missing east player is the mode's
    /// bot, made from its prefab.
    /// </summary>
    [Server]
    public void SetupMatch(string matchType, PlayerOnline west, PlayerOnline east)
    {
        Type = matchType;
        if (east == null)
        {
            PlayerOnline botPrefab = matchType == "solo_skeletons" ? skeletonBotPrefab : this.botPrefab;
            east = Instantiate(botPrefab.gameObject).GetComponent<PlayerOnline>();
            NetworkServer.Spawn(east.gameObject);
        }
        WestPlayer = west;
        EastPlayer = east;
        SetStatus(MatchStatus.TWO_CONNECTED);
    }

    /// <summary>
    /// Makes a character from its prefab for the owner, standing on the field, and spawns it.
    /// </summary>
    [Server]
    public CharacterData SpawnCharacter(CharacterData prefab, PlayerOnline owner, Field field)
    {
        CharacterData character = Instantiate(prefab.gameObject).GetComponent<CharacterData>();
        character.GetComponent<OwnedNetworkBehaviour>().OwnerPlayer = owner;
        character.Field = field;
        character.SpawnOwned(character.gameObject);
        return character;
    }

    /// <summary>
    /// The characters of CharacterContainer with the given ids, one on each field.
    /// </summary>
    [Server]
    public void SpawnTeam(PlayerOnline owner, IList<int> ids, IList<Field> fields)
    {
        for (int i = 0; i < ids.Count; i++)
        {
            SpawnCharacter(CharacterContainer.Instance.characters[ids[i]], owner, fields[i]);
        }
    }

    /// <summary>
    /// The tutorial's skeletons, for the east player.
    /// </summary>
    [Server]
    public void SpawnSkeletons(IEnumerable<Field> fields)
    {
        foreach (Field field in fields)
        {
            SpawnCharacter(skeletonPrefab, EastPlayer, field);
        }
    }

    /// <summary>
    /// The living characters the player owns.
    /// </summary>
    [Server]
    public List<CharacterData> CharactersOf(PlayerOnline player)
    {
        return NetworkServer.objects.Select(i => i.GetComponent<CharacterData>())
            .Where(c => c != null && c.OwnerPlayer == player && !c.IsDead).ToList();
    }

    /// <summary>
    /// The match starts: clients hide the loading screen, each player's camera goes to its side and
    /// the west player has the first turn.
    /// </summary>
    [Server]
    public void StartMatch()
    {
        SetStatus(MatchStatus.STARTED);
        foreach (PlayerOnline player in Players)
        {
            if (player.connectionToClient != null)
            {
                TargetOnPlayerRegistered(player.connectionToClient, CameraPosition(player));
            }
        }
        turnHandler.StartTurns(WestPlayer);
    }

    /// <summary>
    /// The middle of the player's characters, or of the board when it has none.
    /// </summary>
    private Vector2 CameraPosition(PlayerOnline player)
    {
        List<CharacterData> characters = CharactersOf(player);
        if (characters.Count == 0)
        {
            return transform.position;
        }
        Vector2 sum = Vector2.zero;
        foreach (CharacterData character in characters)
        {
            sum += (Vector2)character.transform.position;
        }
        return sum / characters.Count;
    }

    /// <summary>
    /// Fields' cached paths are rebuilt after this, as characters have moved or left.
    /// </summary>
    [Server]
    public void MarkChanged()
    {
        timesChanged++;
    }

    [Server]
    public void Surrender(PlayerOnline player)
    {
        if (status != MatchStatus.FINISHED)
        {
            FinishGame(Other(player));
        }
    }

    /// <summary>
    /// A started match ends when a side has no living character left.
    /// </summary>
    [Server]
    public void CheckGameEnd()
    {
        if (status != MatchStatus.STARTED)
        {
            return;
        }
        foreach (PlayerOnline player in Players)
        {
            if (CharactersOf(player).Count == 0)
            {
                FinishGame(Other(player));
                return;
            }
        }
    }

    /// <summary>
    /// Turns stop and each player learns the result, which is reported to the backend for players
    /// with a session.
    /// </summary>
    [Server]
    private void FinishGame(PlayerOnline winner)
    {
        SetStatus(MatchStatus.FINISHED);
        turnHandler.StopTurns();
        foreach (PlayerOnline player in Players)
        {
            bool won = player == winner;
            int ratingChange = (matchType == "ranked" ? rankedRatingChange : 1) * (won ? 1 : -1);
            int gold = won ? winGold : 0;
            player.IsMyTurn = false;
            if (player.connectionToClient != null)
            {
                TargetOnGameFinished(player.connectionToClient, matchType, ratingChange, gold);
            }
            if (!string.IsNullOrEmpty(player.SessionToken))
            {
                new MatchFinishRequest(player.SessionToken, gold, ratingChange).Send();
            }
        }
    }

    private void SetStatus(MatchStatus status)
    {
        Status = status;
        // The hook does on the local client what the sync would.
        OnStatusChange(status);
    }

    #region Ranked draft
    public bool IsDrafting { get { return draft != null; } }

    public bool IsBanPhase { get { return draft != null && draft.Values.Sum(d => d.bans.Count) < 4; } }

    /// <summary>
    /// The ranked draft, as PickBanController shows it: two bans for each side, then four picks
    /// each, the sides taking turns with the west player first. Each player bans from what the
    /// enemy may pick and picks from its own; no character is taken twice. Then the picks are the
    /// teams, standing on the given fields.
    /// </summary>
    [Server]
    public void StartDraft(ICollection<int> westAvailable, ICollection<int> eastAvailable, IList<Field> westFields, IList<Field> eastFields)
    {
        draft = new Dictionary<PlayerOnline, DraftSide>
        {
            { WestPlayer, new DraftSide { available = new HashSet<int>(westAvailable), fields = westFields } },
            { EastPlayer, new DraftSide { available = new HashSet<int>(eastAvailable), fields = eastFields } }
        };
        foreach (PlayerOnline player in Players)
        {
            if (player.connectionToClient != null)
            {
                JSONArray ids = new JSONArray();
                foreach (int id in draft[Other(player)].available)
                {
                    ids.Add(id);
                }
                TargetEnemyAvailableRankedPicks(player.connectionToClient, ids.ToString(), player == WestPlayer);
            }
        }
        NextDraftTurn(WestPlayer);
    }

    /// <summary>
    /// What the player may ban or pick now.
    /// </summary>
    [Server]
    public IEnumerable<int> RankedOptions(PlayerOnline player)
    {
        var taken = new HashSet<int>(draft.Values.SelectMany(d => d.bans.Concat(d.picks)));
        return draft[IsBanPhase ? Other(player) : player].available.Where(id => !taken.Contains(id)).OrderBy(id => id);
    }

    /// <summary>
    /// A ban on the player's turn in the ban phase; -1 bans nothing.
    /// </summary>
    [Server]
    public void BanRanked(PlayerOnline player, int id)
    {
        if (!IsDrafting || !player.IsMyTurn || !IsBanPhase || id >= 0 && !RankedOptions(player).Contains(id))
        {
            return;
        }
        draft[player].bans.Add(id);
        foreach (PlayerOnline p in Players)
        {
            if (p.connectionToClient != null)
            {
                TargetOnCharacterBanned(p.connectionToClient, id, p == player, p != player);
            }
        }
        NextDraftTurn(Other(player));
    }

    [Server]
    public void PickRanked(PlayerOnline player, int id)
    {
        if (!IsDrafting || !player.IsMyTurn || IsBanPhase || !RankedOptions(player).Contains(id))
        {
            return;
        }
        draft[player].picks.Add(id);
        bool last = draft.Values.Sum(d => d.picks.Count) == 8;
        foreach (PlayerOnline p in Players)
        {
            if (p.connectionToClient != null)
            {
                TargetOnCharacterPicked(p.connectionToClient, id, p == player, !last && p != player);
            }
        }
        if (last)
        {
            EndDraft();
        }
        else
        {
            NextDraftTurn(Other(player));
        }
    }

    private void NextDraftTurn(PlayerOnline player)
    {
        Other(player).IsMyTurn = false;
        player.IsMyTurn = true;
        // A player out of time bans nothing, or picks the first character left.
        turnHandler.StartClock(() =>
        {
            if (IsBanPhase)
                BanRanked(player, -1);
            else
                PickRanked(player, RankedOptions(player).First());
        });
    }

    private void EndDraft()
    {
        turnHandler.StopTurns();
        foreach (PlayerOnline player in Players)
        {
            player.IsMyTurn = false;
            SpawnTeam(player, draft[player].picks, draft[player].fields);
        }
        draft = null;
        StartCoroutine(StartMatchAfterDraft());
    }

    private IEnumerator StartMatchAfterDraft()
    {
        yield return new WaitForSeconds(draftEndDelay);
        StartMatch();
    }
    #endregion

    /**
     * TARGET RPCS
     */
    [TargetRpc]
    private void TargetOnPlayerRegistered(NetworkConnection target, Vector2 position)
    {
        // The camera sits one unit above the position and at z = -10, in front of the sprites. The
        // pan limits stay centred on the unshifted position.
        Camera.main.transform.position = new Vector3(position.x, position.y+1, -10);
        this.originalY = position.y;
        this.originalX = position.x;
        Camera.main.orthographicSize = this.CameraSize;
    }

    [TargetRpc]
    private void TargetEnemyAvailableRankedPicks(NetworkConnection target, string ids, bool myTurn)
    {
        // ids is a JSON array of ints. Picks are appended and never cleared here.
        var json = JSON.Parse(ids);
        foreach(JSONNode node in json.AsArray)
        {
            PickBanController.Instance.EnemyAvailablePicks.Add (node.AsInt);
        }

        PickBanController.Instance.Init(myTurn);
    }

    [TargetRpc]
    private void TargetOnCharacterBanned(NetworkConnection target, int id, bool me, bool myTurn)
    {
        PickBanController.Instance.OnCharacterBanned(id, me, myTurn);
    }

    [TargetRpc]
    private void TargetOnCharacterPicked(NetworkConnection target, int id, bool me, bool myTurn)
    {
        PickBanController.Instance.OnCharacterPicked(id, me, myTurn);
    }

    [TargetRpc]
    private void TargetOnGameFinished(NetworkConnection target, string matchType, int ratingChange, int gold)
    {
        // Only ranked matches show the rating change. Other types show a win when ratingChange is
        // positive, so zero counts as a loss.
        if (matchType == "ranked")
            EndGameDialogController.Instance.Show(ratingChange, gold);
        else
            EndGameDialogController.Instance.Show(ratingChange > 0, gold);

        if (gold > 0)
            PlayerInfo.Instance.Gold += gold;

        TurnHandler.Instance.enabled = false;
    }

    /**
     * HOOKS
     */
    private void OnStatusChange(MatchStatus status)
    {
        // A UNet SyncVar hook replaces the automatic assignment on clients, so the hook must store
        // the new value itself.
        this.status = status;
        // This relies on the enum order, so FINISHED also hides the loading screen.
        if (status >= MatchStatus.STARTED)
        {
            LoadingScreenController.Instance.Hide();
        }

        if (status == MatchStatus.STARTED)
        {
            // The controller is created at most once, and only for types that have a prefab.
            if (modeController == null && ModeControllerPrefab != null)
            {
                modeController = GameObject.Instantiate(ModeControllerPrefab);
            }
        }

    }

    private void OnTypeChange(string matchType)
    {
        // Going through the setter also updates the background.
        Type = matchType;
    }
}

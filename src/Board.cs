using Facebook.Unity;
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
    private float CameraSize {  get { return (float)Screen.width/(float)Screen.height*-5.68f + 22.11f;  } }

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
            var cameraSize = this.CameraSize*1.5f;
            var maxCameraWidth = cameraSize * Screen.width / Screen.height;
            var currentCameraSize = Camera.main.orthographicSize;
            var currentCameraWidth = currentCameraSize * Screen.width / Screen.height;
            var delta = maxCameraWidth-currentCameraWidth;
            return delta;
        }
    }

    /// <summary>
    /// This is the vertical counterpart. It is 0 at full zoom-out, so the camera then stays on
    /// originalY.
    /// </summary>
    private float MaxCameraVDelta
    {
        get {
            var cameraSize = this.CameraSize*1.5f;
            var currentCameraHeight = Camera.main.orthographicSize;
            var delta = cameraSize - currentCameraHeight;
            return delta;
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
     * TARGET RPCS
     */
    [TargetRpc]
    private void TargetOnPlayerRegistered(NetworkConnection a, Vector2 position)
    {
        // The camera sits one unit above the position and at z = -10, in front of the sprites. The
        // pan limits stay centred on the unshifted position.
        Camera.main.transform.position = new Vector3(position.x, position.y+1, -10);
        this.originalY = position.y;
        this.originalX = position.x;
        Camera.main.orthographicSize = this.CameraSize;
    }

    [TargetRpc]
    private void TargetEnemyAvailableRankedPicks(NetworkConnection a, string ids, bool myTurn)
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
    private void TargetOnGameFinished(NetworkConnection a, string matchType, int ratingChange, int gold)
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

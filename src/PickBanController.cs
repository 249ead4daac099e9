/*
 * Runs the ranked pick-and-ban screen for the local player. Each action arrives through
 * OnCharacterBanned or OnCharacterPicked, which record the id in one of four sets, fill the
 * matching slot icon, light the next mover's slot and rebuild the grid as ban or pick buttons.
 * Fewer than four total bans means the ban phase is still running. The eighth pick starts a
 * ten-second countdown, after which the object destroys itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Random = System.Random;

public class PickBanController : BaseBehaviour
{
    [SerializeField] private Transform characterGrid;
    [SerializeField] private GameObject characterButtonPrefab;

    [SerializeField] private Transform westPicks, westBans;
    [SerializeField] private Transform eastPicks, eastBans;

    [SerializeField] private Text westTeamText, eastTeamText;
    [SerializeField] private Text westBanText, eastBanText;
    [SerializeField] private Text infoText;
    [SerializeField] private Text timeText;

    [SerializeField] private GameObject charGridScrollView;

    /// <summary>
    /// Set once the draft ends, so Update stops overwriting the countdown with the turn timer.
    /// </summary>
    private bool isFinished;

    private static PickBanController instance;

    public static PickBanController Instance
    {
        get { return instance; }
    }

    private HashSet<int> myBans;
    private HashSet<int> enemyBans;
    private HashSet<int> myPicks;
    private HashSet<int> enemyPicks;

    /// <summary>
    /// Nothing in this class adds to this set. ShowAvailableBans offers only ids found here, so
    /// while it is empty the ban grid stays empty.
    /// </summary>
    public HashSet<int> EnemyAvailablePicks { get; private set; }

    /// <summary>
    /// The four icon-row properties map "my" and "enemy" onto the west or east rows by comparing
    /// the local player with the board's west player.
    /// </summary>
    private Transform MyPicksIcons
    {
        get { return PlayerOnline.Instance == Board.Instance.WestPlayer ? westPicks : eastPicks; }
    }

    private Transform MyBansIcons
    {
        get { return PlayerOnline.Instance == Board.Instance.WestPlayer ? westBans : eastBans; }
    }

    private Transform EnemyPicksIcons
    {
        get { return PlayerOnline.Instance == Board.Instance.WestPlayer ? eastPicks : westPicks; }
    }

    private Transform EnemyBansIcons
    {
        get { return PlayerOnline.Instance == Board.Instance.WestPlayer ? eastBans : westBans; }
    }

    private int TotalBans
    {
        get { return myBans.Count + enemyBans.Count; }
    }

    private int TotalPicks
    {
        get { return myPicks.Count + enemyPicks.Count; }
    }

    private bool WasPicked(int id)
    {
        return myPicks.Contains(id) || enemyPicks.Contains(id);
    }

    private bool WasBanned(int id)
    {
        return myBans.Contains(id) || enemyBans.Contains(id);
    }

    protected override void OnAwake()
    {
        base.OnAwake();

        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;

        EnemyAvailablePicks = new HashSet<int>();
        myBans = new HashSet<int>();
        enemyBans = new HashSet<int>();
        myPicks = new HashSet<int>();
        enemyPicks = new HashSet<int>();

        gameObject.SetActive(false);
    }

    protected override void OnStart()
    {
        base.OnStart();
        StartCoroutine(InitTextsCoroutine());
    }

    private IEnumerator InitTextsCoroutine()
    {
        // Waits frame by frame until the board and both players exist, because the team names and
        // ban labels depend on them.
        while (Board.Instance == null || Board.Instance.WestPlayer == null || Board.Instance.EastPlayer == null)
        {
            yield return null;
            Debug.Log(Board.Instance);
            if (Board.Instance != null)
            {
                Debug.Log(Board.Instance.WestPlayer);
                Debug.Log(Board.Instance.EastPlayer);
            }
        }

        westTeamText.text = Board.Instance.WestPlayer.Name;
        eastTeamText.text = Board.Instance.EastPlayer.Name;

        if (PlayerOnline.Instance == Board.Instance.WestPlayer)
        {
            westBanText.text = "Your Bans";
            eastBanText.text = "Enemy Bans";
        }
        else
        {
            westBanText.text = "Enemy Bans";
            eastBanText.text = "Your Bans";
        }
    }

    protected virtual void Update()
    {
        // Four total bans mark the end of the ban phase, matching the switch in OnCharacterBanned.
        if (PlayerOnline.Instance.IsMyTurn)
            infoText.text = TotalBans < 4 ? "BAN NOW" : "PICK NOW";
        else
            infoText.text = TotalBans < 4 ? "OPPONENT BANNING" : "OPPONENT PICKING";

        if (!isFinished)
            timeText.text = ((int) Board.Instance.TurnHandler.TimeLeft).ToString();
    }

    public void Init(bool myTurn)
    {
        gameObject.SetActive(true);
        // Before any ban has been made, the first ban slot of whoever moves first is lit; after
        // that, the callbacks move the highlight.
        if (TotalBans == 0) // first turn
        {
            (myTurn ? MyBansIcons : EnemyBansIcons).GetChild(myTurn ? myBans.Count : enemyBans.Count).GetComponent<Image>().color = Color.white;
        }
        // if first two turns are bans turn
        if (myBans.Count < 2)
            ShowAvailableBans();
        else
            ShowAvailablePicks();

        MusicController.Instance.SetMusic(MusicController.Music.CHARACTER_SELECT);
    }

    public void PickCharacter(int id)
    {
        PlayerOnline.Instance.CallCmdSelectCharacterRanked(id);
    }

    public void BanCharacter(int id)
    {
        PlayerOnline.Instance.CallCmdBanCharacterRanked(id);
    }

    public void OnCharacterPicked(int id, bool me, bool myTurn)
    {
        Debug.Log((me ? "YOU" : "ENEMY") + " PICKED " + (id == -1 ? "-1" : CharacterContainer.Instance.characters[id].Name) +
                  (myTurn ? " NOW ITS MY TURN " : " ENEMY TURN"));

        // The slot index is the mover's pick count before this pick is added, so the first pick
        // fills child 0. A negative id leaves the slot's character unset but still lights the
        // slot.
        if (id >= 0)
            (me ? MyPicksIcons : EnemyPicksIcons).GetChild((me ? myPicks : enemyPicks).Count).GetComponent<PickBanCharacterButton>().Character =
                new CharacterInfo(id);
        (me ? MyPicksIcons : EnemyPicksIcons).GetChild((me ? myPicks : enemyPicks).Count).GetComponent<Image>().color = Color.white;

        // A negative id means no pick was made; as with bans, a distinct negative placeholder is
        // stored so the HashSet still counts it.
        (me ? myPicks : enemyPicks).Add(id < 0 ? -(TotalPicks + 1) : id);

        // Eight recorded picks end the draft, and skipped picks count through their placeholders.
        if (TotalPicks == 8)
        {
            StartCoroutine(DestroyCoroutine());
            return;
        }

        (myTurn ? MyPicksIcons : EnemyPicksIcons).GetChild((myTurn ? myPicks : enemyPicks).Count).GetComponent<Image>().color = Color.white;

        ShowAvailablePicks();
    }

    /// <summary>
    /// Hides the grid and counts ten seconds down on the timer text, then switches to match music
    /// and destroys this object.
    /// </summary>
    private IEnumerator DestroyCoroutine()
    {
        isFinished = true;
        float time = 10;
        charGridScrollView.SetActive(false);
        while (time > 0)
        {
            time -= Time.deltaTime;
            timeText.text = ((int) time).ToString();
            yield return null;
        }
        MusicController.Instance.SetMusic(MusicController.Music.MATCH);
        Destroy(gameObject);
    }

    public void OnCharacterBanned(int id, bool me, bool myTurn)
    {
        Debug.Log((me ? "YOU" : "ENEMY") + " BANNED " + id +
                  (myTurn ? " NOW ITS MY TURN " : " ENEMY TURN"));

        (me ? MyBansIcons : EnemyBansIcons).GetChild((me ? myBans : enemyBans).Count).GetComponent<Image>().color = Color.white;

        // A skipped ban stores the negative placeholder -(TotalBans + 1), so the set still grows
        // by one. For example, with one ban already recorded, the skip is stored as -2, distinct
        // from earlier placeholders.
        if (id < 0)
        {
            (me ? MyBansIcons : EnemyBansIcons).GetChild((me ? myBans : enemyBans).Count).GetComponent<PickBanCharacterButton>().Action = PickBanCharacterButton.PickBanAction.NONE;
            (me ? myBans : enemyBans).Add(-(TotalBans + 1));
        }
        else
        {
            (me ? MyBansIcons : EnemyBansIcons).GetChild((me ? myBans : enemyBans).Count).GetComponent<PickBanCharacterButton>().Character =
                new CharacterInfo(id);
            (me ? myBans : enemyBans).Add(id);
        }

        // Lights the next slot for whoever moves next: a ban slot while that side has fewer than
        // two bans, otherwise its first open pick slot.
        if ((myTurn ? myBans : enemyBans).Count < 2)
            (myTurn ? MyBansIcons : EnemyBansIcons).GetChild((myTurn ? myBans : enemyBans).Count).GetComponent<Image>().color = Color.white;
        else
            (myTurn ? MyPicksIcons : EnemyPicksIcons).GetChild((myTurn ? myPicks : enemyPicks).Count).GetComponent<Image>().color = Color.white;

        // Because && binds before ||, the grid switches to picks once all four bans are in, or
        // after the third ban if the local player made it. After an enemy's third ban, the grid
        // stays on bans.
        if (TotalBans == 4 || TotalBans == 3 && me)
            ShowAvailablePicks();
        else
            ShowAvailableBans();
    }

    public void ShowAvailablePicks()
    {
        foreach (Transform ch in characterGrid)
            Destroy(ch.gameObject);

        // Offers each character that PlayerInfo marks available and that nobody has picked or
        // banned.
        for (int i = 0; i < CharacterContainer.Instance.characters.Length; i++)
        {
            if (!PlayerInfo.Instance.IsCharacterAvailable(i) || WasPicked(i) || WasBanned(i))
                continue;

            var button = Instantiate(characterButtonPrefab, characterGrid).GetComponent<PickBanCharacterButton>();
            button.Character = new CharacterInfo(i);
            button.Action = PickBanCharacterButton.PickBanAction.PICK;
        }
    }

    public void ShowAvailableBans()
    {
        foreach (Transform ch in characterGrid)
            Destroy(ch.gameObject);

        // Ban candidates come from the enemy's available characters rather than the local
        // player's, minus any character already picked or banned.
        for (int i = 0; i < CharacterContainer.Instance.characters.Length; i++)
        {
            if (!EnemyAvailablePicks.Contains(i) || WasPicked(i) || WasBanned(i))
                continue;
            var button = Instantiate(characterButtonPrefab, characterGrid).GetComponent<PickBanCharacterButton>();
            button.Character = new CharacterInfo(i);
            button.Action = PickBanCharacterButton.PickBanAction.BAN;
        }
    }
}

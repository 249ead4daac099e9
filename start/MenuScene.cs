// The menu scene, built in code as the Unity scene held it: the objects and serialized fields the
// scripts use, with a label on each window so what is shown can be read. Objects a button would
// open or close are opened with the start's open and close commands.
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class MenuScene
{
    /// <summary>The coin products the store offers; the backend credits gold_n as n gold.</summary>
    public static readonly string[] CoinProducts = { "gold_100", "gold_550", "gold_1200" };

    /// <summary>Characters a side takes into a match, as the ranked draft's four picks.</summary>
    public const int TeamSize = 4;

    public static void Build()
    {
        Wiring.Child(null, "EventSystem", typeof(EventSystem));
        // Names the match and menu scenes as the network manager's online and offline scenes.
        Wiring.Add<ESNetworkManager>(new GameObject("NetworkManager"), ("onlineScene", "Match"), ("offlineScene", "Menu"));
        Wiring.Add<PlayerInfo>(new GameObject("PlayerInfo"));
        Wiring.Add<LoginStatusController>(new GameObject("LoginStatusController"));
        Wiring.Add<MatchmakerClient>(new GameObject("MatchmakerClient"));
        Music();
        Characters.Build();
        Prefabs.Container();
        // The purchaser is given the same product ids that the coin buttons in MenuUI carry, one
        // button per id.
        Wiring.Add<Purchaser>(new GameObject("Purchaser"), ("productIds", CoinProducts));

        var loginUI = new GameObject("LoginUI");
        var emailLogin = Window<LoginDialogController>(loginUI.transform, "EmailLogin", "Log in with email and password.");
        var facebookName = Window<FacebookLoginDialogController>(loginUI.transform, "FacebookName", "Choose your name.");
        // The login window holds references to the email and name dialogs, so they are created
        // before it.
        Window<LoginController>(loginUI.transform, "Login", "Welcome!", ("ESLoginDialog", emailLogin.gameObject), ("FBLoginDialog", facebookName.gameObject));
        Window<CreateAccountDialogController>(loginUI.transform, "CreateAccount", "Create an account.");
        // Only the Login window stays active at start; the other three wait for the open command.
        // CreateAccount is looked up by name because the component Window returned was not kept.
        emailLogin.gameObject.SetActive(false);
        facebookName.gameObject.SetActive(false);
        loginUI.transform.Find("CreateAccount").gameObject.SetActive(false);

        var menuController = new GameObject("MenuController");
        // The menu UI root built by MenuUI goes in as menuUIRootPrefab; the no-internet and
        // new-version windows are made children of the MenuController object.
        Wiring.Add<MenuController>(menuController, ("loginUIRoot", loginUI), ("menuUIRootPrefab", MenuUI()),
            ("noInternetWindow", Window<BaseDialog>(menuController.transform, "NoInternetWindow", "No internet connection. Check your connection and try again.")),
            ("newVersionWindow", Window<BaseDialog>(menuController.transform, "NewVersionWindow", "A new version is available. Download it to play.")));
    }

    /// <summary>The music player, kept from the menu through the matches.</summary>
    public static MusicController Music()
    {
        // The object is created with one AudioSource and a second is added for soundSource, so
        // soundSource is a separate source; the clips are menu, character select and match, in
        // that order.
        var music = new GameObject("MusicController", typeof(AudioSource));
        return Wiring.Add<MusicController>(music, ("music", new[] { Blank<AudioClip>("menu"), Blank<AudioClip>("character select"), Blank<AudioClip>("match") }),
            ("soundSource", music.AddComponent<AudioSource>()));
    }

    /// <summary>What the scene's start event did: the version check, which a matchmaker login kept
    /// from a match skips.</summary>
    public static void Start()
    {
        // FindObjectOfType finds the MenuController that Build made, so Build has to come first.
        if (!MatchmakerClient.Instance.IsLoggedIn) Object.FindObjectOfType<MenuController>().CheckVersionCode();
    }

    /// <summary>Runs the WikiGenerator over every character, printing the wiki markup.</summary>
    public static void RunWikiGenerator()
    {
        Wiring.Add<WikiGenerator>(new GameObject("WikiGenerator"));
        // The frame lets the newly added generator run.
        Engine.Frame();
    }

    /// <summary>The menu UI root prefab that MenuController instantiates once logged in.</summary>
    private static GameObject MenuUI()
    {
        // Every section below is a child or descendant of this prefab root.
        var root = Engine.Prefab("MenuUI");
        var t = root.transform;
        Wiring.Add<GoldController>(Wiring.Child(t, "Gold"));
        Wiring.Add<UnlimitedModeToggle>(Wiring.Child(t, "UnlimitedModeToggle"));
        Wiring.Add<ConnectionLostWarningController>(Wiring.Child(t, "ConnectionLostWarning"));
        // Labels the warningRoot child, so the show command prints the message while that warning
        // is visible.
        Prefabs.Label(t.Find("ConnectionLostWarning/warningRoot"), "Connection lost, reconnecting...");
        Wiring.Add<TipTextController>(Wiring.Child(t, "TipText", typeof(Text)));

        var play = Wiring.Child(t, "Play");
        // The team cells are made first under Play, named TeamMember0 to TeamMember3, because
        // NormalSetup takes them as selectedCharacters when it is created; they move under
        // NormalSetup right after.
        var team = Enumerable.Range(0, TeamSize).Select(i => Prefabs.CharacterCell<PlayCharacterButton>(Wiring.Child(play.transform, "TeamMember" + i, typeof(Image)))).ToArray();
        var normal = Wiring.Add<SetupNormalGameController>(Wiring.Child(play.transform, "NormalSetup"),
            ("characterCellPrefab", Prefabs.CharacterCell<PlayCharacterButton>(Engine.Prefab("PlayCell")).gameObject), ("selectedCharacters", team));
        // SetParent with false keeps local position, rotation and scale instead of world ones.
        foreach (var member in team) member.transform.SetParent(normal.transform, false);
        var setup = Wiring.Add<SetupSectionController>(Wiring.Child(play.transform, "SetupSection"), ("normalSection", normal.gameObject));
        // NormalSetup is then placed under SetupSection, which refers to it as normalSection.
        normal.transform.SetParent(setup.transform, false);
        Wiring.Add<PlaySectionController>(play, ("setupSection", setup));
        Wiring.Add<RankDescriptor>(Wiring.Child(play.transform, "RankDescriptor"), ("badges", Enumerable.Range(0, 6).Select(i => Sprite.Blank("badge" + i)).ToArray()));
        Window<QueueWindow>(t, "QueueWindow", "Looking for an opponent...");
        Window<FirstLoginWindowController>(t, "FirstLoginWindow", "Welcome! Play the tutorial to learn the basics.");

        var shopCell = Prefabs.CharacterCell<ShopCharacterButton>(Engine.Prefab("ShopCell")).transform;
        // Moves the cost text under costRoot, so it shows and hides with costRoot.
        shopCell.Find("costText").SetParent(shopCell.Find("costRoot"), false);
        var shop = Wiring.Add<ShopController>(Wiring.Child(t, "Shop"), ("characterCellPrefab", shopCell.gameObject));
        Prefabs.Label(t.Find("Shop/errorView"), "The shop could not be loaded.");
        Window<CharacterDetailsController>(t, "CharacterDetails", null, ("imagePrefab", Prefabs.ImagePrefab()));
        // BuyMoney gets BuyMoneyWindow, a sibling under the menu root, as its overlay; the coin
        // buttons below become that window's children, one per product id and each named by its
        // id.
        var buyMoney = Wiring.Add<BuyMoneyController>(Wiring.Child(t, "BuyMoney"), ("overlay", Window<BaseDialog>(t, "BuyMoneyWindow", "Get more gold")));
        foreach (var product in CoinProducts)
            Wiring.Add<CoinShopButtonController>(Wiring.Child(t.Find("BuyMoneyWindow"), product), ("productId", product));
        var news = Wiring.Add<NewsController>(Wiring.Child(t, "News"));
        Prefabs.Label(t.Find("News/errorView"), "The news could not be loaded.");
        var help = Wiring.Add<HelpSectionController>(Wiring.Child(t, "Help"));
        Wiring.Add<FriendList>(Wiring.Child(t, "FriendList"), ("friendRowPrefab", Wiring.Prefab<FriendRow>("FriendRow")), ("requestRowPrefab", Wiring.Prefab<RequestRow>("RequestRow")));
        // The empty-list notice moves into listRoot before it is labelled, so the label is found
        // at the new path.
        t.Find("FriendList/itsEmptyHere").SetParent(t.Find("FriendList/listRoot"), false);
        Prefabs.Label(t.Find("FriendList/listRoot/itsEmptyHere"), "It's empty here. Invite your friends!");
        Window<InviteFriendsWindowController>(t, "InviteFriendsWindow", "Invite a friend by name.");
        Window<ChallengeWindowController>(t, "ChallengeWindow", null);
        Window<WaitingForChallengeResponseWindowController>(t, "WaitingForChallengeResponseWindow", "Waiting for your friend to answer...");
        Window<WaitingForFriendWindowController>(t, "WaitingForFriendWindow", "Waiting for your friend to choose a team...");
        // The challenge team cells start at the scene root and move into the
        // ChallengeTeamSelection window once it exists, as the normal team does above.
        var challengeTeam = Enumerable.Range(0, TeamSize).Select(i => Prefabs.CharacterCell<PlayCharacterButton>(Wiring.Child(null, "ChallengeTeamMember" + i, typeof(Image)))).ToArray();
        var challengeSetup = Window<ChallengeFriendCharacterSelectionController>(t, "ChallengeTeamSelection", "Choose your team for the challenge.",
            ("characterCellPrefab", Prefabs.CharacterCell<PlayCharacterButton>(Engine.Prefab("ChallengeCell")).gameObject), ("selectedCharacters", challengeTeam));
        foreach (var member in challengeTeam) member.transform.SetParent(challengeSetup.transform, false);
        Window<ErrorWindow>(t, "ErrorWindow", null);
        Wiring.Add<InfoWindowController>(Wiring.Child(t, "InfoWindow", typeof(Button)));

        // Five sections, each given a tab named after it plus Tab, such as PlayTab; tabs and
        // contents are passed in the same order, so the tab at index i belongs to the section at
        // index i.
        var sections = new[] { play, shop.gameObject, news.gameObject, buyMoney.gameObject, help.gameObject };
        var tabs = sections.Select(s => Wiring.Add<TabController>(Wiring.Child(t, s.name + "Tab"))).ToArray();
        Wiring.Add<TabsController>(Wiring.Child(t, "Tabs"), ("tabs", tabs), ("contents", sections));
        return root;
    }

    /// <summary>A window object holding a dialog script and a label with what it says.</summary>
    private static T Window<T>(Transform parent, string name, string label, params (string, object)[] fields) where T : Component
    {
        var go = Wiring.Child(parent, name);
        if (label != null) Prefabs.Label(go.transform, label);
        var window = Wiring.Add<T>(go, fields);
        // A request dialog's warning text sits inside the warning it shows and hides.
        if (window is RequestDialog) go.transform.Find("warningText").SetParent(go.transform.Find("warningRoot"), false);
        return window;
    }

    private static T Blank<T>(string name) where T : Object, new()
    {
        // Builds an object with its parameterless constructor and only its name set.
        return new T { name = name };
    }
}

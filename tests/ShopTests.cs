/*
 * Drives the shop, the gold screen, the rewards, the news, team setup and the unlimited-mode
 * toggle through menu commands, for a freshly signed-up account. Individual cells are found by
 * name with a "#" index, and their images' colour shows whether a character is owned.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class ShopTests : MenuTest
{
    private static Image[] CellImages(int id)
    {
        return Wiring.Find("ShopCell(Clone)#" + id).transform.Find("iconRoot").GetComponentsInChildren<Image>();
    }

    [Fact]
    public void BuyingACharacterWithGoldUnlocksItAndTooLittleGoldOpensTheGoldScreen()
    {
        SignUp("Ann");
        Do("call Tabs set_SelectedTab 1");
        // The shop asked for the costs when the menu was made and again when its tab opened.
        Engine.RunUntil(() => false, 0.5f);
        Until(() => Engine.Objects().Count(g => g.name == "ShopCell(Clone)" && g.activeInHierarchy) == 14);
        Assert.Contains("ShopCell(Clone)/costRoot/costText: 300", Screen);
        // Gray icons mark a character that isn't owned.
        Assert.All(CellImages(3), i => Assert.Equal(Color.gray, i.color));

        Do("call ShopCell(Clone)#3 OnClick");
        Shows("CharacterDetails/characterName: Galen");
        Do("call CharacterDetails OnIconClick 2");
        Assert.Contains("CharacterDetails/skillname: Divine Shield", Screen);
        Do("call CharacterDetails OnBuyClick");
        // 400 - 300 leaves 100 gold, and the icons turn white once the character is owned.
        Shows("Gold/text: 100");
        Assert.All(CellImages(3), i => Assert.Equal(Color.white, i.color));
        Assert.DoesNotContain("costText: 300", Screen);

        Do("call Shop ShowOwned false");
        // With owned cells hidden there are fewer cells, so no cell with index 13 exists.
        Assert.Null(Wiring.Find("ShopCell(Clone)#13"));
        Do("call Shop ShowOwned true");
        Do("call ShopCell(Clone)#4 OnClick");
        Do("call CharacterDetails OnBuyClick");
        // Buying with 100 gold isn't enough, so the gold window opens and the gold doesn't change.
        Shows("BuyMoneyWindow/label: Get more gold");
        Assert.Contains("Gold/text: 100", Screen);
    }

    [Fact]
    public void CoinPricesComeFromTheStoreAndAPurchaseEndsUnpaid()
    {
        SignUp("Ann");
        Do("call Tabs set_SelectedTab 3");
        Do("call BuyMoney Show");
        Shows("BuyMoneyWindow/gold_550/price: $1.99");
        Do("call gold_550 OnClick");
        Shows("The purchase was not completed.");
        // The purchase didn't finish, so the gold stays at 400.
        Assert.Contains("Gold/text: 400", Screen);
    }

    [Fact]
    public void EachRewardGivesFiftyGoldOnce()
    {
        SignUp("Ann");
        Do("call Tabs set_SelectedTab 3");
        Do("call BuyMoney OpenFB");
        Shows("Gold/text: 450");
        Assert.True(Wiring.Find("BuyMoney/likeUsOverlay") != null);
        Do("call BuyMoney InviteFriends");
        Do("call BuyMoney RateOnGooglePlay");
        // Three different rewards of 50 each take the gold from 400 to 550.
        Shows("Gold/text: 550");
        Do("call BuyMoney OpenFB");
        Do("wait 0.5s");
        // Repeating a reward already taken adds nothing.
        Assert.Contains("Gold/text: 550", Screen);
        Assert.True(Wiring.Find("BuyMoney/rateOnGoogleOverlay") != null);
    }
}

public class MenuSectionTests : MenuTest
{
    [Fact]
    public void TheNewsShowItsNestedRows()
    {
        SignUp("Ann");
        Do("call Tabs set_SelectedTab 2");
        Shows("TextNewsRow(Clone)/title: Welcome");
        var ogg = Wiring.Find("TextNewsRow(Clone)#1");
        Assert.NotNull(ogg.GetComponentInChildren<CharacterNewsRowController>());
        Assert.Contains("Skill 1 of Ogg", Screen);
        var list = Wiring.Find("CharacterListNewsRow(Clone)");
        Assert.Equal(12, list.GetComponentsInChildren<NewsCharacterIcon>().Length);
    }

    [Fact]
    public void ATeamIsSavedWithoutDuplicatesThenQueuedAndCancelled()
    {
        SignUp("Ann");
        Do("call Play OnClick");
        Until(() => Wiring.Find("PlayCell(Clone)#2") != null);
        var team = Enumerable.Range(0, 4).Select(i => Wiring.Find("TeamMember" + i).GetComponent<PlayCharacterButton>()).ToArray();
        // 0, 1, 2 and 5 is the team the new account starts with.
        Assert.Equal(new[] { 0, 1, 2, 5 }, team.Select(m => m.Character.Id));
        Do("call PlayCell(Clone)#2 OnClick");
        // Picking 2, already in the team, swaps it with the first slot instead of adding it twice.
        Assert.Equal(new[] { 2, 1, 0, 5 }, team.Select(m => m.Character.Id));
        Do("call NormalSetup OnConfirm");
        // Confirming stores the team both in the preferences and in PlayerInfo.
        Assert.Equal(2, PlayerPrefs.GetInt(PlayerPrefsKeys.TeamMember(0)));
        Assert.Equal(new[] { 2, 1, 0, 5 }, PlayerInfo.Instance.SelectedTeam);
        Shows("QueueWindow/label");
        Assert.True(MatchmakerClient.Instance.IsInQueue);
        // Clicking the queue window leaves the queue.
        Do("call QueueWindow OnClick");
        Until(() => !MatchmakerClient.Instance.IsInQueue);
    }

    [Fact]
    public void TheUnlimitedModeToggleFlipsTheMode()
    {
        SignUp("Ann");
        Do("call UnlimitedModeToggle OnClick");
        Assert.True(DebugUtils.unlimitedMode);
        Assert.Contains("UNLIMITED MODE IS <color=green>ON</color>", Screen);
        Do("call UnlimitedModeToggle OnClick");
        Assert.Contains("UNLIMITED MODE IS <color=red>OFF</color>", Screen);
    }
}

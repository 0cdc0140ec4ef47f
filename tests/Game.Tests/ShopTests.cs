/*
 * Runs the shop through the Kongregate purchase path and checks the resulting balances, flags,
 * panels and recorded page calls. Purchases are started by button clicks or by direct calls on
 * IapManagerKong. A purchase left to the page comes back unpaid after one frame, so the paid cases
 * go through BuyPaid, which delivers a success answer first. Each test starts a fresh game through
 * TestGame and ends by checking that no script errors were logged.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopTests
{
    /// <summary>
    /// StartLoggedIn passes this name to the page as the signed-in user, and the tests expect it
    /// back as both the Kongregate username and the player name.
    /// </summary>
    const string User = "TestKongUser";

    static bool PageGot(string text)
    {
        // The check matches any substring of any recorded page call, so a function name plus its
        // first argument is enough; with no recorded calls it returns false.
        return Kongregate.Page.calls.Any(c => c.Contains(text));
    }

    /// <summary>
    /// A buy, then the test's own success answer before the page's unpaid one comes.
    /// </summary>
    static void BuyPaid(Action buy)
    {
        buy();
        // SendMessage finds the receiver by its scene object name, so the manager must already be
        // loaded; the success answer arrives within the same step as the buy.
        GameObject.Find("IapManagerKong").SendMessage("OnKongregatePurchaseResultSuccess", "");
    }

    [Fact]
    public void TempSpeedIsRefusedBelowWave25OrWhileShortAndOtherwiseDoublesTheSpeedForFourHours()
    {
        // StartPlaying ends past the tutorial, so the shop opens on a running game.
        TestGame.StartPlaying();
        GameManager gm = GameManager.Instance;
        IapPanel panel = null;

        // Below wave 25 the lock lies over the button.
        gm.resBps = gm.resGems = 1000;
        // With 1000 of both currencies only the wave can block the buy, and the assert shows it
        // did: gems stay 1000 and the boost timer stays 0.
        TestGame.Run("open IapPanel", "click IapPanel.gameSpeedTempButton");
        Assert.Equal((1000, 0), (gm.resGems, gm.iap2xSpeedTemp));
        // From here on the wave no longer blocks, so each later refusal comes from the balances
        // alone.
        gm.statHighestWave = 25;

        // Scrolls short, then gems short: the button is disabled and a click changes nothing.
        foreach (var (scrolls, gems) in new[] { (149, 1000), (1000, 149) })
        {
            gm.resBps = scrolls;
            gm.resGems = gems;
            // The panel is closed and opened again after the balances change, and the asserts then
            // read the reopened panel.
            TestGame.Run("close IapPanel", "open IapPanel");
            panel = UnityEngine.Object.FindObjectOfType<IapPanel>();
            Assert.False(panel.gameSpeedTempButton.enabled);
            Assert.Equal("150\n150", panel.gameSpeedTempCostText.text);
            TestGame.Run("click IapPanel.gameSpeedTempButton");
            Assert.Equal(scrolls, gm.resBps);
            Assert.Equal(gems, gm.resGems);
            Assert.Equal(0, gm.iap2xSpeedTemp);
            // 1.15 is the unboosted speed; a refused click must leave it there.
            Assert.Equal(1.15f, gm.settings2xSpeed);
            Assert.False(panel.gameSpeedTempTimerKong.activeSelf);
        }

        // Exactly the scroll cost and more gems than needed, so the buy succeeds and leaves 0
        // scrolls.
        gm.resBps = 150;
        gm.resGems = 400;
        TestGame.Run("close IapPanel", "open IapPanel");
        // The panel found on the loop's last pass is reused here.
        Assert.True(panel.gameSpeedTempButton.enabled);
        TestGame.Run("click IapPanel.gameSpeedTempButton");

        Assert.Equal(0, gm.resBps);
        // 400 gems minus the 150 cost leaves 250, and the on-screen gem count must match it.
        Assert.Equal(250, gm.resGems);
        Assert.Equal("250", UIManager.Instance.resGemsText.text);
        Assert.Equal(2f, gm.settings2xSpeed);
        // 14400 seconds is four hours; the two seconds of slack cover the frames run since the
        // buy.
        Assert.True(gm.iap2xSpeedTemp > 14400 - 2);
        Assert.True(panel.gameSpeedTempTimerKong.activeSelf);
        Assert.Equal("Active\n4h 0m", panel.gameSpeedTempTimeText.text);
        // The running timer covers the button: no second charge.
        TestGame.Run("click IapPanel.gameSpeedTempButton");
        Assert.Equal(250, gm.resGems);

        // The boost counts down with play time, one second a second.
        int left = gm.iap2xSpeedTemp;
        Player.Run(10f);
        // After 10 seconds of play the timer must read 10 less than before, give or take one
        // second.
        Assert.InRange(gm.iap2xSpeedTemp, left - 11, left - 9);
        Assert.Equal(2f, gm.settings2xSpeed);
        TestGame.NoScriptErrors();
    }

    [Fact]
    public void PurchasesAreAnsweredUnpaidAndAGuestGetsTheRegistrationBox()
    {
        // A guest: a buy opens the registration box and starts no purchase.
        TestGame.StartNew();
        GameManager gm = GameManager.Instance;
        // A fresh save starts as a guest with the default name.
        Assert.False(LoginManager.Instance.PlayerLoggedIntoKongregate);
        Assert.Equal("NewPlayer", gm.playerName);
        int gold = gm.resGold, scrolls = gm.resBps, gems = gm.resGems;

        TestGame.Run("click IapManagerKong.buyStarterPack");

        // A guest must see only the registration box: no purchase call, no purchasing panel and no
        // change to any balance.
        Assert.True(PageGot("kongregate.services.showRegistrationBox()"));
        Assert.False(PageGot("purchaseItems"));
        Assert.False(UIManager.Instance.iapPurchasing.activeSelf);
        Assert.False(gm.iapStarterPack);
        Assert.Equal(gold, gm.resGold);
        Assert.Equal(scrolls, gm.resBps);
        Assert.Equal(gems, gm.resGems);

        // Signed in: the page names the user and the game takes the name.
        TestGame.StartLoggedIn(User);
        gm = GameManager.Instance;
        Assert.True(LoginManager.Instance.PlayerLoggedIntoKongregate);
        Assert.Equal(User, LoginManager.Instance.KongregateUsername);
        Assert.Equal(User, gm.playerName);
        // The page must have received the stat submission made on sign-in.
        Assert.True(PageGot("call kongregate.stats.submit(initialized, 1)"));
        gold = gm.resGold;
        scrolls = gm.resBps;
        gems = gm.resGems;
        int heroes = gm.statHeroesUnlocked;

        // The direct call skips the button and goes straight to the purchase request.
        IapManagerKong.Instance.buyStarterPack();

        Assert.True(PageGot("kongregate.mtx.purchaseItems(['ihtd.starterpack']"));
        Assert.False(PageGot("showRegistrationBox"));
        Assert.True(UIManager.Instance.iapBlackBg.activeSelf);
        Assert.True(UIManager.Instance.iapPurchasing.activeSelf);
        Assert.False(UIManager.Instance.iapFailed.activeSelf);

        // One frame lets the page's unpaid answer arrive: the failure panel replaces the
        // purchasing one, nothing is granted and money spent stays 0.
        Player.Frame();

        Assert.False(UIManager.Instance.iapPurchasing.activeSelf);
        Assert.True(UIManager.Instance.iapFailed.activeSelf);
        Assert.False(gm.iapStarterPack);
        Assert.False(TowerManager.Instance.ranger.isUnlocked);
        Assert.Equal(heroes, gm.statHeroesUnlocked);
        Assert.Equal(gold, gm.resGold);
        Assert.Equal(scrolls, gm.resBps);
        Assert.Equal(gems, gm.resGems);
        Assert.Equal(0, gm.statMoneySpent);
        TestGame.NoScriptErrors();
    }

    [Fact]
    public void APaidStarterPackGrantsItsResourcesAndHeroes()
    {
        TestGame.StartLoggedIn(User);
        GameManager gm = GameManager.Instance;
        TowerManager tm = TowerManager.Instance;
        // Both pack panels are opened so the test can check that the purchase closes them.
        TestGame.Run("open UIManager.packPanelMain", "open UIManager.packStarterButton");
        int gold = gm.resGold, scrolls = gm.resBps, gems = gm.resGems, heroes = gm.statHeroesUnlocked;

        BuyPaid(IapManagerKong.Instance.buyStarterPack);

        Assert.True(gm.iapStarterPack);
        Assert.Equal(gold + 5000, gm.resGold);
        Assert.Equal(scrolls + 150, gm.resBps);
        Assert.Equal(gems + 150, gm.resGems);
        // "n0" adds thousands separators, the same format as the on-screen gem count.
        Assert.Equal((gems + 150).ToString("n0"), UIManager.Instance.resGemsText.text);
        // The starter pack records 8 as money spent.
        Assert.Equal(8, gm.statMoneySpent);
        Assert.True(tm.ranger.isUnlocked);
        Assert.True(tm.assassin.isUnlocked);
        // Ranger and assassin each add one to the unlocked-heroes count.
        Assert.Equal(heroes + 2, gm.statHeroesUnlocked);
        Assert.True(UIManager.Instance.iapSuccessful.activeSelf);
        Assert.False(UIManager.Instance.iapPurchasing.activeSelf);
        Assert.False(UIManager.Instance.packPanelMain.activeSelf);
        Assert.False(UIManager.Instance.packStarterButton.activeSelf);
        Assert.True(PageGot("kongregate.mtx.requestUserItemList"));

        // The grant is saved: it is there after a restart.
        TestGame.Restart(Environment.GetEnvironmentVariable(PlayerPrefs.FolderVariable));
        Assert.True(GameManager.Instance.iapStarterPack);
        Assert.True(TowerManager.Instance.ranger.isUnlocked);
        Assert.Equal(gold + 5000, GameManager.Instance.resGold);
        TestGame.NoScriptErrors();
    }

    [Fact]
    public void PaidPacksRefreshTheAdOfferTheSkillTreeKeysAndTheTournamentBoost()
    {
        TestGame.StartLoggedIn(User);
        GameManager gm = GameManager.Instance;
        // Passing true also finds inactive objects; these panels are closed at this point.
        AdIapPanel adPanel = UnityEngine.Object.FindObjectOfType<AdIapPanel>(true);
        SkillTreePanel skillTree = UnityEngine.Object.FindObjectOfType<SkillTreePanel>(true);
        TournamentPanel tourn = UnityEngine.Object.FindObjectOfType<TournamentPanel>(true);

        // The ad offer shows pack 2's amounts when it opens; bought from it (the shop closed),
        // pack 3 grants them. With the permanent 2x speed owned they double.
        TestGame.Run("open AdIapPanel");
        // Pack 2's amounts are shown while the permanent 2x speed is not owned.
        Assert.Equal("+50,000", adPanel.resGoldText.text);
        Assert.Equal("+500", adPanel.resGemsText.text);
        Assert.Equal("+500", adPanel.resOrbsText.text);
        TestGame.Run("close AdIapPanel");
        // The flag is set directly, then the panel is reopened so the asserts see it with the flag
        // owned.
        gm.iap2xGameSpeed = true;
        TestGame.Run("open AdIapPanel");
        int gold = gm.resGold, scrolls = gm.resBps, gems = gm.resGems, orbs = gm.resOrbs;
        // The buy happens while the ad offer is open, so its texts must update to the amounts
        // granted.
        BuyPaid(IapManagerKong.Instance.buyRes3);
        Assert.Equal(gold + 100000, gm.resGold);
        Assert.Equal(scrolls + 1000, gm.resBps);
        Assert.Equal(gems + 1000, gm.resGems);
        Assert.Equal(orbs + 500, gm.resOrbs);
        Assert.Equal("+100,000", adPanel.resGoldText.text);
        Assert.Equal("+1,000", adPanel.resGemsText.text);
        Assert.Equal("+500", adPanel.resOrbsText.text);

        // A keys pack: the skill tree shows the new balance.
        int keys = gm.resSps;
        BuyPaid(IapManagerKong.Instance.buyBountyKeys2);
        Assert.Equal(keys + 50, gm.resSps);
        // The skill tree text updates even though its panel was never opened.
        Assert.Equal((keys + 50).ToString("n0"), skillTree.keysText.text);

        // The tournament boost hides its offer.
        TestGame.Run("open UIManager.tournBoostPanel");
        Assert.True(tourn.boostButton.activeSelf);
        BuyPaid(IapManagerKong.Instance.buyTournBoost);
        Assert.True(gm.iapTournBoost);
        Assert.False(UIManager.Instance.tournBoostPanel.activeSelf);
        Assert.False(tourn.boostButton.activeSelf);
        // 35 is the sum for the three purchases in this test: resources, keys and tournament
        // boost.
        Assert.Equal(10 + 20 + 5, gm.statMoneySpent);

        // The page's unpaid answers that follow change nothing granted.
        Player.Frame();
        Assert.True(gm.iapTournBoost);
        Assert.Equal(keys + 50, gm.resSps);
        TestGame.NoScriptErrors();
    }
}

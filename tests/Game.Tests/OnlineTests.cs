/*
 * Tests login, leaderboards, offline gold, the daily gift and bans against the server that the
 * PlayFab client calls here. Entry asks the server for this player's row on one statistic. It
 * reads the callback's result right after the call, so it depends on GetLeaderboard invoking its
 * callback before it returns. TestGame.StartPlaying returns the save directory, and
 * TestGame.Restart reloads the game from it. A restart replaces the singletons, so the tests fetch
 * GameManager.Instance again after each one. PlayFabServer gives tests control of the server:
 * Clear drops its state and TitleDataVariable names the environment variable that points it at a
 * title-data file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using Xunit;

public class OnlineTests
{
    /// <summary>
    /// The eight statistics the game posts. Tests check that each has a row for this player.
    /// </summary>
    static readonly string[] statistics = { "Highest Wave", "Total Waves", "Enemies Killed", "Money Spent (Total)",
        "Money Spent (Daily)", "Challenge Map Kills", "Epic Boss Kills", "Orc Horde Kills" };

    /// <summary>
    /// What the server now answers for this player on a statistic's leaderboard; null when the player is not on it.
    /// </summary>
    static PlayerLeaderboardEntry Entry(string statistic)
    {
        // Stays null when the player is not among the first 100 rows, or when no callback sets it.
        PlayerLeaderboardEntry found = null;
        // The player is matched by the PlayFab id the game logged in with, not by display name.
        PlayFabClientAPI.GetLeaderboard(new GetLeaderboardRequest { StatisticName = statistic, StartPosition = 0, MaxResultsCount = 100 },
            result => found = result.Leaderboard.FirstOrDefault(e => e.PlayFabId == LoginManager.Instance.playFabID),
            error => Assert.Fail(error.ErrorMessage));
        return found;
    }

    [Fact]
    public void LogsInAsTheSamePlayerOnEveryStartAndShowsTheModeTilesByServerTime()
    {
        // The save directory is kept so that TestGame.Restart can start again from the same save.
        string saveDir = TestGame.StartPlaying();
        GameManager gm = GameManager.Instance;
        string playFabId = LoginManager.Instance.playFabID;
        Assert.True(LoginManager.Instance.isConnectedPlayfab);
        Assert.False(string.IsNullOrEmpty(playFabId));
        // At the first start, all seven date and time strings must already be filled.
        Assert.All(new[] { gm.lastPlayTime, gm.dailyPlayNextTime, gm.epicBossNextTime, gm.tournLastDate,
            gm.challengeMapNextDate, gm.bountyLastDate, gm.lastGiftDate }, d => Assert.False(string.IsNullOrEmpty(d)));
        // The challenge map is due today and the last gift is dated yesterday, so a gift dated
        // today can still be claimed.
        Assert.Equal(DateTime.UtcNow.Date, Convert.ToDateTime(gm.challengeMapNextDate));
        Assert.Equal(DateTime.UtcNow.Date.AddDays(-1), Convert.ToDateTime(gm.lastGiftDate));
        // A new player's highest wave opens no mode.
        Assert.Equal("N/A", UIManager.Instance.challengeMapText.text);
        Assert.Equal("N/A", UIManager.Instance.epicBossText.text);
        Assert.Equal("N/A", UIManager.Instance.bountyText.text);

        // Past wave 500 the next time check opens the challenge map and the bounty; the epic boss counts down.
        gm.statHighestWave = 600;
        gm.epicBossNextTime = DateTime.UtcNow.AddHours(3).AddMinutes(1).AddSeconds(30).ToString();
        // 20.1 seconds covers at least one periodic time check.
        Player.Run(20.1f);
        Assert.Equal("Play!", UIManager.Instance.challengeMapText.text);
        Assert.Equal(UIManager.colorYellow, UIManager.Instance.challengeMapText.color);
        Assert.Equal("3h 1m", UIManager.Instance.epicBossText.text);
        // A counting-down epic boss shows its image faded.
        Assert.Equal(UIManager.colorWhiteFaded, UIManager.Instance.epicBossImage.color);
        Assert.Equal("Play!", UIManager.Instance.bountyText.text);
        Assert.True(UIManager.Instance.bountyNotif.activeSelf);

        // The next start logs in with the kept id: the same player; the filled dates stay.
        string giftDate = gm.lastGiftDate;
        // Restarting from the same directory must log in with the stored id rather than create a
        // new player.
        TestGame.Restart(saveDir);
        Assert.True(LoginManager.Instance.isConnectedPlayfab);
        Assert.Equal(playFabId, LoginManager.Instance.playFabID);
        Assert.Equal(giftDate, GameManager.Instance.lastGiftDate);
        TestGame.NoScriptErrors();
    }

    [Fact]
    public void AMinuteOfPlayPostsTheStatisticsAndTheLeaderboardsShowThemTabByTab()
    {
        TestGame.StartLoggedIn("Aragorn");
        TestGame.PlayTutorial();
        GameManager gm = GameManager.Instance;
        // Modes and purchases are dormant: their counts are set as those would leave them.
        gm.leadChalMapKills = 3;
        gm.leadEpicBossKills = 2;
        gm.leadOrcHordeKills = 4;
        gm.statMoneySpent = 7;
        gm.leadMoneyDaily = 7;

        // 61 seconds of play covers one statistics post.
        Player.Run(61f);

        Assert.True(gm.statEnemiesKilled > 0);
        // The Kongregate name is the display name.
        Assert.All(statistics, s => Assert.Equal("Aragorn", Entry(s).DisplayName));
        // Deltas posted add up; what is not posted yet waits in the lead counters.
        Assert.Equal(gm.statEnemiesKilled - gm.leadEnemiesKilled, Entry("Enemies Killed").StatValue);
        Assert.Equal(gm.statTotalWaves - gm.leadTotalWaves, Entry("Total Waves").StatValue);
        Assert.Equal(gm.leadHighestWave, Entry("Highest Wave").StatValue);
        Assert.Equal(7, Entry("Money Spent (Total)").StatValue);
        Assert.Equal(7, Entry("Money Spent (Daily)").StatValue);
        // The daily money delta is cleared once it has been posted.
        Assert.Equal(0, gm.leadMoneyDaily);

        // Another player, below Aragorn on Highest Wave alone: that tab has two rows, the others one.
        PlayFabClientAPI.LoginWithCustomID(new LoginWithCustomIDRequest { CustomId = "Gimli", CreateAccount = true }, null, null);
        PlayFabClientAPI.UpdatePlayerStatistics(new UpdatePlayerStatisticsRequest { Statistics = new List<StatisticUpdate> {
            new StatisticUpdate { StatisticName = "Highest Wave", Value = 1 } } }, null, null);
        PlayFabClientAPI.LoginWithCustomID(new LoginWithCustomIDRequest { CustomId = PlayerPrefs.GetString("PlayFabCustomId", ""), CreateAccount = true }, null, null);

        TestGame.Run("open LeaderboardsPanel");
        LeaderboardsPanel panel = UnityEngine.Object.FindObjectOfType<LeaderboardsPanel>();
        Assert.True(panel.leaderboardsPanel.activeSelf);
        Assert.False(panel.notConnectedPanel.activeSelf);
        Assert.False(panel.loadingPanel.activeSelf);
        // The top-25 highlight shows because this player ranks first.
        Assert.True(panel.highlightCellTop25.activeSelf);

        string[] tabStatistics = { "Highest Wave", "Total Waves", "Enemies Killed", "Challenge Map Kills", "Epic Boss Kills", "Orc Horde Kills" };
        UnityEngine.UI.Text[] tabTexts = { panel.buttonHighestWaveText, panel.buttonTotalWavesText, panel.buttonEnemiesKilledText,
            panel.buttonChallengeMapText, panel.buttonEpicBossText, panel.buttonOrcHordeText };
        // Expected scores are read from the server before any tab is clicked.
        int[] expected = tabStatistics.Select(s => Entry(s).StatValue).ToArray();
        // Tabs 3 to 5 must hold the counters set above: 3, 2 and 4.
        Assert.Equal(new[] { 3, 2, 4 }, expected.Skip(3));
        for (int tab = 0; tab < 6; tab++)
        {
            // The tab index is passed as the click argument.
            TestGame.Run("click LeaderboardsPanel.clickedButton " + tab);
            LeaderboardsCell first = panel.listCells[0];
            Assert.Equal("1", first.placeText.text);
            Assert.Equal("Aragorn", first.nameText.text);
            // Scores are shown with the "n0" group separators, so the expected value is formatted
            // the same way.
            Assert.Equal(expected[tab].ToString("n0"), first.scoreText.text);
            // Only the Highest Wave tab has a second row, the other account.
            Assert.Equal(tab == 0, panel.listCells[1].gameObject.activeSelf);
            for (int other = 0; other < 6; other++)
            {
                // The selected tab's label turns green and the other five stay white.
                Assert.Equal(other == tab ? UIManager.colorGreen : UIManager.colorWhite, tabTexts[other].color);
            }
        }
        TestGame.NoScriptErrors();
    }

    [Fact]
    public void ARestartAfterTenMinutesAwayPaysOfflineGoldAndShowsItsPanel()
    {
        string saveDir = TestGame.StartPlaying();

        // Straight back: nothing to pay.
        int gold = GameManager.Instance.resGold;
        // A restart with no time away pays nothing and shows neither offline panel.
        TestGame.Restart(saveDir);
        Assert.False(UIManager.Instance.offGoldNoIap.activeSelf);
        Assert.False(UIManager.Instance.offGoldYesIap.activeSelf);
        Assert.Equal(gold, GameManager.Instance.resGold);

        // Ten minutes away: 600 s / 10 x base gold 1.
        GameManager gm = GameManager.Instance;
        // The last play time is moved ten minutes back before restarting.
        gm.lastPlayTime = DateTime.UtcNow.AddMinutes(-10).ToString();
        gold = gm.resGold;
        int earned = gm.statGoldEarned;
        TestGame.Restart(saveDir);
        // Restart replaced the GameManager, so the instance is fetched again.
        gm = GameManager.Instance;
        Assert.Equal(gold + 60, gm.resGold);
        Assert.Equal(earned + 60, gm.statGoldEarned);
        // The offline time is about 600 s; the range allows for the seconds the restart takes.
        Assert.InRange(UIManager.Instance.saveOfflineTimeAmt, 600, 609);
        Assert.True(UIManager.Instance.offGoldNoIap.activeSelf);
        Assert.Equal("+60", UIManager.Instance.offGoldNoIapText.text);
        Assert.False(UIManager.Instance.offGoldYesIap.activeSelf);

        // A weight-2 card adds 20%, the offline perk doubles: (60 + 12) x 2.
        gm.cardOfflineGold2 = 1;
        // The offline perk switches the shown panel from offGoldNoIap to offGoldYesIap.
        gm.iapOfflineGold = true;
        gm.lastPlayTime = DateTime.UtcNow.AddMinutes(-10).ToString();
        gold = gm.resGold;
        TestGame.Restart(saveDir);
        Assert.Equal(gold + 144, GameManager.Instance.resGold);
        Assert.True(UIManager.Instance.offGoldYesIap.activeSelf);
        Assert.Equal("+144", UIManager.Instance.offGoldYesIapText.text);
        Assert.False(UIManager.Instance.offGoldNoIap.activeSelf);
        TestGame.NoScriptErrors();
    }

    [Fact]
    public void TheGiftPaysOnlyThePlayerNamedForTodayAndOnlyOnce()
    {
        TestGame.StartPlaying();
        GameManager gm = GameManager.Instance;
        // A fresh temp file serves as the title data, and the environment variable points the
        // server at it.
        string titleData = Path.Combine(Directory.CreateTempSubdirectory("title-data").FullName, "title-data.json");
        Environment.SetEnvironmentVariable(PlayFabServer.TitleDataVariable, titleData);
        string today = DateTime.UtcNow.Date.ToString();
        int gold = gm.resGold, gems = gm.resGems;

        // A gift named for another id must pay nothing and show no success panel, and its button
        // stays usable.
        File.WriteAllText(titleData, "{\"GiftId\": \"SOMEONEELSE\", \"GiftDate\": \"" + today + "\", \"GiftGold\": \"100\", \"GiftGems\": \"5\"}");
        TestGame.Run("click UIManager.giftButton");
        Assert.Equal(gold, gm.resGold);
        Assert.False(UIManager.Instance.iapSuccessful.activeSelf);
        Assert.True(UIManager.Instance.giftButton.enabled);

        // The same gift named for this player's PlayFab id pays 100 gold and 5 gems and dates the
        // last gift today.
        File.WriteAllText(titleData, "{\"GiftId\": \"" + LoginManager.Instance.playFabID + "\", \"GiftDate\": \"" + today
            + "\", \"GiftGold\": \"100\", \"GiftGems\": \"5\"}");
        TestGame.Run("click UIManager.giftButton");
        Assert.Equal(gold + 100, gm.resGold);
        Assert.Equal(gems + 5, gm.resGems);
        Assert.Equal(DateTime.UtcNow.Date, Convert.ToDateTime(gm.lastGiftDate));
        Assert.True(UIManager.Instance.iapSuccessful.activeSelf);

        // Taken today: the same gift pays nothing more.
        TestGame.Run("click UIManager.giftButton");
        Assert.Equal(gold + 100, gm.resGold);
        Assert.True(UIManager.Instance.giftButton.enabled);
        TestGame.NoScriptErrors();
    }

    [Fact]
    public void ABannedSavePostsNothingAndStaysDisconnected()
    {
        string saveDir = TestGame.StartPlaying();
        Player.Run(1f);
        // The server's kill count is read before the ban so that it can be compared after play.
        int enemiesKilledOnServer = Entry("Enemies Killed").StatValue;
        // Gems no one earns in under a day of play.
        GameManager.Instance.resGems = 95000;
        // The save is checked on load: with this gem count the restart sets isAutoBanned and skips
        // the connection.
        TestGame.Restart(saveDir);
        GameManager gm = GameManager.Instance;
        Assert.True(gm.isAutoBanned);
        Assert.False(LoginManager.Instance.isConnectedPlayfab);

        int killed = gm.statEnemiesKilled;
        Player.Run(61f);
        // Local play goes on after the ban: kills still count.
        Assert.True(gm.statEnemiesKilled > killed);
        Assert.False(LoginManager.Instance.isConnectedPlayfab);
        // A minute of play posts nothing: the server's count has not moved.
        Assert.Equal(enemiesKilledOnServer, Entry("Enemies Killed").StatValue);

        TestGame.Run("open LeaderboardsPanel");
        LeaderboardsPanel panel = UnityEngine.Object.FindObjectOfType<LeaderboardsPanel>();
        // The leaderboards panel shows only its not-connected view.
        Assert.True(panel.notConnectedPanel.activeSelf);
        Assert.False(panel.leaderboardsPanel.activeSelf);
        Assert.False(panel.loadingPanel.activeSelf);
        TestGame.NoScriptErrors();
    }

    [Fact]
    public void AFailedServerTimeCallShowsTheModesOfflineAndReconnects()
    {
        TestGame.StartPlaying();
        GameManager gm = GameManager.Instance;
        // Wave 30 is past the epic boss's wave-25 unlock, so the mode tile shows "Play!" after the
        // next time check.
        gm.statHighestWave = 30;
        string playFabId = LoginManager.Instance.playFabID;
        TestGame.RunUntil(() => UIManager.Instance.epicBossText.text == "Play!", 21);

        // The server forgets the session: the next time check fails, logs in again and shows the modes offline.
        Assert.NotEqual(5, gm.tournStatus);
        // Clearing the server drops the session, so the next server-time call fails.
        PlayFabServer.Clear();
        TestGame.RunUntil(() => gm.tournStatus == 5, 21);
        Assert.Equal("N/A", UIManager.Instance.epicBossText.text);
        Assert.Equal("N/A", UIManager.Instance.tournamentText.text);
        Assert.False(UIManager.Instance.dailyPlayButton.activeSelf);
        // After the failure the game logs in again as the same player.
        Assert.True(LoginManager.Instance.isConnectedPlayfab);
        Assert.Equal(playFabId, LoginManager.Instance.playFabID);

        // The next check and post go through again.
        Player.Run(61f);
        Assert.Equal("Play!", UIManager.Instance.epicBossText.text);
        // After a further minute every statistic has a row again, so posting works after the
        // reconnect.
        Assert.All(statistics, s => Assert.NotNull(Entry(s)));
        TestGame.NoScriptErrors();
    }
}

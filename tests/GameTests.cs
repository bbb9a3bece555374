/*
 * Plays the example's scenes through Program.Open and Program.Run, then checks the console log,
 * what GameObject.Find sees and the state the stubs record. Each test first runs the constructor,
 * which captures the console and resets the static state that scene loads leave alone:
 * PlayerPrefs, the time scale, the social platform, the quit flag, two script flags, and two
 * private statics reached by reflection. Because all of this state is shared by the whole process,
 * the assembly attribute turns off parallel runs.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the example's scenes as a player would, from a fresh engine and game state.
public class GameTests
{
    /// <summary>
    /// Collects all console output, including the stubs' Debug.Log lines. xUnit makes a new test
    /// object for each test, so each test's log starts empty.
    /// </summary>
    readonly StringWriter log = new StringWriter();

    public GameTests()
    {
        Console.SetOut(log);
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1f;
        // A signed-out Local platform, so a test sees Play Games only once something activates it.
        Social.Active = new Local();
        Player.HasQuit = false;
        BGScript.BGG = false;
        PauseMenuScript.isGamePaused = false;
        // Swaps the private static sInstance for a new GameManagerGPGS, so state a test builds up
        // in it, such as the sign-in and the achievements already unlocked, does not carry over
        // into the next test.
        typeof(GameManagerGPGS).GetField("sInstance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new GameManagerGPGS());
        // Puts the private static sAutoAuthenticate back to true. MainMenuOpens shows that the
        // first menu opening signs in to Play Games, while a later opening leaves a fresh Local
        // platform in place.
        typeof(MainMenuScriptNew).GetField("sAutoAuthenticate", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, true);
    }

    string Log => log.ToString();

    /// <summary>
    /// The cast throws InvalidCastException while the Local platform is still active, so use this
    /// only after sign-in.
    /// </summary>
    static PlayGamesPlatform PlayGames => (PlayGamesPlatform)Social.Active;

    // As on the screen: active, and its image, if it has one, enabled.
    static bool Shown(string name)
    {
        GameObject obj = GameObject.Find(name);
        // An object with no Image counts as shown whenever it is active, because a missing Image
        // gives null, which is not false.
        return obj != null && obj.GetComponent<Image>()?.enabled != false;
    }

    /// <summary>
    /// This throws if the object is inactive or has no Text, so call it only for a shown text.
    /// </summary>
    static string TextOf(string name) => GameObject.Find(name).GetComponent<Text>().text;

    static void Play(int level)
    {
        // Level N sits at build index N + 1, after MainMenu and the environment selection.
        Program.Open(level + 1);
        // Dismisses the objective dialog; the countdown test shows the clock does not run while
        // the dialog is up.
        Program.Run("ObjectiveDialogScript.OkButtonClicked");
    }

    [Fact]
    public void MainMenuOpens()
    {
        // The time scale is set to 0 first, to show that opening the menu puts it back to 1.
        Time.timeScale = 0f;
        Program.Open(0);
        Assert.Equal(1f, Time.timeScale);
        Assert.Contains("Unity Ads initialized", Log);
        Assert.False(Shown("RateUsDialog") || Shown("ExitDialog"));
        Assert.True(Shown("MainMenuButtons"));
        Assert.True(PlayGames.authenticated);
        // Open's own frame plus 12 frames of 1/30 s comes to about 0.43 s, and no Chartboost ad
        // has appeared yet.
        Program.Run("wait 0.4");
        Assert.DoesNotContain("Chartboost", Log);
        // Six more frames bring the total to about 0.63 s, and by then the interstitial cached at
        // MainMenu has been shown.
        Program.Run("wait 0.2");
        Assert.Contains("Chartboost interstitial shown at MainMenu", Log);

        // With a fresh Local set, a second menu opening does not activate Play Games again.
        Social.Active = new Local();
        Program.Open(0);
        Assert.IsType<Local>(Social.Active);
    }

    [Fact]
    public void RatePromptShowsEveryThirdOpeningUntilRated()
    {
        Program.Open(0);
        Program.Open(0);
        Assert.False(Shown("RateUsDialog"));
        // Openings one and two show no prompt, but the third does, and the menu buttons are hidden
        // while it is up.
        Program.Open(0);
        Assert.True(Shown("RateUsDialog"));
        Assert.False(Shown("MainMenuButtons"));
        // Later closes the prompt without opening the store, which the missing "Opening" line
        // confirms.
        Program.Run("MainMenuScriptNew.LaterButtonClicked");
        Assert.False(Shown("RateUsDialog"));
        Assert.True(Shown("MainMenuButtons"));
        Assert.DoesNotContain("Opening", Log);

        Program.Open(0);
        Program.Open(0);
        // Openings four to six repeat the cycle, so the prompt returns on the sixth.
        Program.Open(0);
        Assert.True(Shown("RateUsDialog"));
        // Like stores AlreadyRated = 1 and opens the store page; after that, three more openings
        // show no prompt.
        Program.Run("MainMenuScriptNew.LikeButtonClicked");
        Assert.Equal(1, PlayerPrefs.GetInt("AlreadyRated"));
        Assert.Contains("Opening market://details?id=", Log);
        Assert.True(Shown("MainMenuButtons"));
        Program.Open(0);
        Program.Open(0);
        Program.Open(0);
        Assert.False(Shown("RateUsDialog"));
    }

    [Fact]
    public void EscapeShowsAnAdAndTheExitDialog()
    {
        Program.Open(0);
        Program.Run("key Escape");
        Assert.Contains("Unity Ads video shown", Log);
        Assert.True(Shown("ExitDialog"));
        Assert.False(Shown("MainMenuButtons"));
        Program.Run("MainMenuScriptNew.NoButtonClicked");
        Assert.False(Shown("ExitDialog"));
        Assert.True(Shown("MainMenuButtons"));
        // Quit only opens the exit dialog. The application quits on Yes, which sets Player.HasQuit
        // through Application.Quit.
        Program.Run("MainMenuScriptNew.QuitButtonClicked");
        Assert.True(Shown("ExitDialog"));
        Assert.False(Player.HasQuit);
        Program.Run("MainMenuScriptNew.YesButtonClicked");
        Assert.True(Player.HasQuit);
    }

    [Fact]
    public void MoreAppsOpensTheStoreSearch()
    {
        Program.Open(0);
        // Reaches the store search through Application.OpenURL, whose stub logs "Opening" followed
        // by the URL.
        Program.Run("MainMenuScriptNew.MoreAppsButtonClicked");
        Assert.Contains("Opening market://search?q=pub:", Log);
    }

    [Fact]
    public void LeaderboardAndAchievementsOpenOnlyWhenSignedIn()
    {
        Program.Open(0);
        Program.Run("MainMenuScriptNew.OnHighScores");
        Program.Run("MainMenuScriptNew.OnAchievements");
        Assert.Contains("Play Games leaderboard", Log);
        Assert.Contains("Play Games achievements", Log);

        GameManagerGPGS.Instance.SignOut();
        // The log is cleared so that only lines written after sign-out are checked.
        log.GetStringBuilder().Clear();
        Program.Run("MainMenuScriptNew.OnHighScores");
        Program.Run("MainMenuScriptNew.OnAchievements");
        Assert.DoesNotContain("Play Games", Log);
    }

    [Fact]
    public void FreeModeLoadsTheEnvironmentSelection()
    {
        Program.Open(0);
        Program.Run("MainMenuScriptNew.FreeModeButtonClicked");
        // The -1 default tells a missing key apart from a stored 0.
        Assert.Equal(0, PlayerPrefs.GetInt("ModeSelection", -1));
        Assert.Equal("Evnironment Selection", Application.loadedLevelName);
    }

    [Fact]
    public void LevelSelectionLocksLevelsAndLeadsToTheBuses()
    {
        // With totalLevels = 3, Lock3 must be hidden while Lock4 and Lock10 are shown.
        PlayerPrefs.SetInt("totalLevels", 3);
        Program.Open(0);
        Program.Run("MainMenuScriptNew.PlayButtonClicked");
        Assert.Equal(1, PlayerPrefs.GetInt("ModeSelection"));
        Assert.True(Shown("LevelSelection"));
        Assert.False(Shown("MainMenu"));
        Assert.False(Shown("Lock3"));
        Assert.True(Shown("Lock4") && Shown("Lock10"));

        // Button argument 2 stores CurrentLevel 3, because buttons count from 0 and levels from 1.
        Program.Run("LevelSelectionScript.LevelButtonClicked 2");
        Assert.Equal(3, PlayerPrefs.GetInt("CurrentLevel"));
        Assert.True(Shown("BusSelection"));
        Assert.False(Shown("LevelSelection"));

        Program.Run("LevelSelectionScript.BackButtonClicked");
        Assert.True(Shown("MainMenuButtons"));
        Assert.False(Shown("BusSelection"));
        // Going back to the menu sets the static BGScript.BGG, which the constructor cleared.
        Assert.True(BGScript.BGG);
    }

    [Fact]
    public void LoadingScreensEndInTheLevel()
    {
        Program.Open(0);
        Program.Run("MainMenuScriptNew.PlayButtonClicked");
        Program.Run("LevelSelectionScript.LevelButtonClicked 0");
        // loadScreen 2 loads build index 2, Level1. The button's frame steps the load once, to
        // progress 0.3, and the text reads 33%, which matches 0.3 / 0.9.
        Program.Run("LoadingScene.loadScreen 2");
        Assert.Equal("33%", TextOf("LoadingText"));
        Program.Run("wait 0.1");
        // Two more frames bring the progress to 0.9, and the text reads 100% with the slider at 1.
        Assert.Equal("100%", TextOf("LoadingText"));
        Assert.Equal(1f, GameObject.Find("LoadingSlider").GetComponent<Slider>().value);
        // The scene swap waits for a later frame, because Frame loads a pending scene only at its
        // start.
        Program.Run("wait 0.1");
        Assert.Equal("Level1", Application.loadedLevelName);

        Program.Run("ObjectiveDialogScript.OkButtonClicked");
        // Completes the level, waits 3 s for the complete dialog, and then uses its loading screen
        // to load build index 3, Level2.
        Program.Run("GameplayScript.GameCompleteforAdsCalling");
        Program.Run("wait 3");
        Program.Run("LoadingScene1.loadScreen 3");
        Assert.True(Shown("Loading"));
        Program.Run("wait 0.2");
        Assert.Equal("Level2", Application.loadedLevelName);
    }

    [Theory]
    [InlineData(1, true, false)]
    [InlineData(2, false, true)]
    [InlineData(3, false, false)]
    [InlineData(4, true, true)]
    public void OkStartsTheCountdownWithTheButtonsTheControlsAllow(int controls, bool arrows, bool wheel)
    {
        PlayerPrefs.SetInt("Controls", controls);
        Program.Open(2);
        Assert.True(Shown("ObjectiveDialog"));
        Assert.False(Shown("LeftButton") || Shown("RightButton") || Shown("SteeringWheel"));
        // A full second passes with the dialog up, and the clock still reads 1 : 00.
        Program.Run("wait 1");
        Assert.Equal("1 : 00", TextOf("TimeText"));

        // By the end of the Ok press and its frame, the clock reads 0 : 59.
        Program.Run("ObjectiveDialogScript.OkButtonClicked");
        Assert.False(Shown("ObjectiveDialog") || Shown("ObjectiveText"));
        Assert.Equal(arrows, Shown("LeftButton") && Shown("RightButton"));
        Assert.Equal(wheel, Shown("SteeringWheel"));
        Assert.Equal("0 : 59", TextOf("TimeText"));
    }

    [Fact]
    public void TimeRunningOutShowsTheFailSequenceOnce()
    {
        Play(1);
        // Each call to times takes 15 s off the clock, so 0 : 59 becomes 0 : 44, and the 35 s wait
        // then brings it to 0 : 09.
        Program.Run("GameplayScript.times");
        Assert.Equal("0 : 44", TextOf("TimeText"));
        Program.Run("wait 35");
        Assert.Equal("0 : 09", TextOf("TimeText"));
        Assert.False(Shown("failImg"));

        // Another 15 s taken from 0 : 09 runs the time out and starts the fail sequence.
        Program.Run("GameplayScript.times");
        Assert.True(Shown("failImg"));
        // Timeline after the time runs out: PleaseWait appears between 0.9 and 1.1 s, the ad by
        // 2.1 s with the fail image hidden, and the fail dialog between 2.3 and 7.3 s.
        Program.Run("wait 0.9");
        Assert.False(Shown("PleaseWait"));
        Program.Run("wait 0.2");
        Assert.True(Shown("PleaseWait"));
        Assert.DoesNotContain("interstitial shown", Log);
        Program.Run("wait 1");
        Assert.Contains("Audience Network interstitial shown", Log);
        Assert.False(Shown("failImg") || Shown("GameFailDialog"));
        Program.Run("wait 0.2");
        Assert.False(Shown("GameFailDialog"));
        Program.Run("wait 5");
        Assert.True(Shown("GameFailDialog"));
        Assert.False(Shown("PleaseWait") || Shown("LeftButton"));
        Assert.Contains("Sound LevelFailSound plays", Log);
        // GameOver and the interstitial each appear exactly once across the roughly 7 s of frames
        // after the time ran out.
        Assert.Single(Regex.Matches(Log, "GameOver"));
        Assert.Single(Regex.Matches(Log, "interstitial shown"));
    }

    [Fact]
    public void PauseHoldsTheCountdown()
    {
        Play(1);
        // With the pause flag set, 70 s, more than the level's 60, leave the clock at 0 : 59 and
        // log nothing about failing.
        PauseMenuScript.isGamePaused = true;
        Program.Run("wait 70");
        Assert.Equal("0 : 59", TextOf("TimeText"));
        Assert.DoesNotContain("fail", Log);
    }

    [Fact]
    public void CompletingTheHighestLevelPaysUnlocksAndPostsTheCash()
    {
        // Level 7 with 7 unlocked and 100 cash: completing it raises totalLevels to 8 and the cash
        // to 7600, a reward of 7500, and posts 7600 to the leaderboard.
        PlayerPrefs.SetInt("totalLevels", 7);
        PlayerPrefs.SetInt("CurrentLevel", 7);
        PlayerPrefs.SetInt("UserCash", 100);
        GameManagerGPGS.Instance.Authenticate();
        Play(7);
        Program.Run("GameplayScript.GameCompleteforAdsCalling");
        Assert.True(Shown("completeImg"));
        Program.Run("wait 2");
        Assert.Contains("Audience Network interstitial shown", Log);
        Assert.False(Shown("completeImg") || Shown("GameCompleteDialog"));
        Program.Run("wait 1");
        Assert.True(Shown("GameCompleteDialog"));
        Assert.False(Shown("LevelMusic"));
        Assert.Contains("Sound LevelCompleteSound plays", Log);
        // The complete dialog leaves the game frozen at time scale 0.
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(8, PlayerPrefs.GetInt("totalLevels"));
        Assert.Equal(7600, PlayerPrefs.GetInt("UserCash"));
        Assert.Equal(100, PlayGames.Progress["YOUR_ACHIEVEMENT_ID_4"]);
        Assert.Equal(7600, PlayGames.Scores["YOUR_LEADERBOARD_ID"]);
    }

    [Fact]
    public void ReplayingAnEarlierEvenLevelPaysOnlyItsReward()
    {
        // Level 2 with 7 unlocked: totalLevels stays at 7, the cash goes from 0 to 2000, and no
        // achievement is sent.
        PlayerPrefs.SetInt("totalLevels", 7);
        PlayerPrefs.SetInt("CurrentLevel", 2);
        GameManagerGPGS.Instance.Authenticate();
        Play(2);
        Program.Run("GameplayScript.GameCompleteforAdsCalling");
        Program.Run("wait 3");
        Assert.Equal(7, PlayerPrefs.GetInt("totalLevels"));
        Assert.Equal(2000, PlayerPrefs.GetInt("UserCash"));
        Assert.Empty(PlayGames.Progress);
    }

    [Fact]
    public void CashButtonsChangeTheBalanceShown()
    {
        // From 30, Cash1 takes away 50 to give -20, and Cash3 adds 100 to give 80; the shown text
        // has a leading space.
        PlayerPrefs.SetInt("UserCash", 30);
        Program.Open(2);
        Program.Run("GameplayScript.Cash1");
        Assert.Equal(-20, PlayerPrefs.GetInt("UserCash"));
        Program.Run("GameplayScript.Cash3");
        Assert.Equal(80, PlayerPrefs.GetInt("UserCash"));
        Assert.Equal(" 80", TextOf("CashText"));
    }

    [Fact]
    public void FailDialogRestartsTheLevelOrGoesHome()
    {
        Play(3);
        // Four calls to times take 60 s off the 59 left, so the time runs out.
        for (int i = 0; i < 4; i++) Program.Run("GameplayScript.times");
        Program.Run("wait 3");
        Assert.True(Shown("GameFailDialog"));
        // The time scale is set to 0 here, and it must be back to 1 after the restart.
        Time.timeScale = 0f;
        Program.Run("GameFailScript.RestartButtonClicked");
        Assert.Equal("Level3", Application.loadedLevelName);
        Assert.True(Shown("ObjectiveDialog"));
        Assert.Equal(1f, Time.timeScale);

        Program.Run("ObjectiveDialogScript.OkButtonClicked");
        for (int i = 0; i < 4; i++) Program.Run("GameplayScript.times");
        Program.Run("wait 3");
        Program.Run("GameFailScript.HomeButtonClicked");
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.True(BGScript.BGG);
    }

    [Fact]
    public void InterstitialsFallBackToAdMob()
    {
        Program.Open(2);
        // The first request shows the Audience Network ad. The stub's Show spends that ad, so the
        // second request goes to AdMob.
        Program.Run("AdsCalling.ShowInterstialAd");
        Assert.Contains("Audience Network interstitial shown", Log);
        Assert.DoesNotContain("AdMob", Log);
        Program.Run("AdsCalling.ShowInterstialAd");
        Assert.Contains("AdMob interstitial shown", Log);

        log.GetStringBuilder().Clear();
        // This FacebookADS is made outside any layout, so it lacks the PlacementId that Scenes
        // sets. It is woken by hand because the stub's AddComponent sends no Awake, and its
        // request goes straight to AdMob.
        FacebookADS unplaced = new GameObject("Unplaced").AddComponent<FacebookADS>();
        unplaced.Awake();
        unplaced.ShowInterstitial();
        Assert.Contains("AdMob interstitial shown", Log);
        Assert.DoesNotContain("Audience Network", Log);
    }

    [Fact]
    public void PlayGamesSendsAchievementsOnceAndOnlyHigherScores()
    {
        GameManagerGPGS games = GameManagerGPGS.Instance;
        // Before sign-in, Social.Active is still the Local platform, so this unlock reaches no
        // Play Games platform.
        games.UnlockAchievement("a");
        games.Authenticate();
        PlayGamesPlatform platform = PlayGames;
        // A second Authenticate keeps the same platform and logs that it ignores the repeated
        // call.
        games.Authenticate();
        Assert.Same(platform, Social.Active);
        Assert.Contains("Ignoring repeated call", Log);

        games.UnlockAchievement("a");
        Assert.Equal(100, platform.Progress["a"]);
        platform.Progress.Clear();
        // With the recorded progress cleared, unlocking "a" again sends nothing, because the
        // manager keeps track of what it has already unlocked.
        games.UnlockAchievement("a");
        Assert.Empty(platform.Progress);

        PlayerPrefs.SetInt("UserCash", 5000);
        games.PostToLeaderboard();
        PlayerPrefs.SetInt("UserCash", 4500);
        // 4500 is lower than the 5000 already posted, so it is not sent and the board keeps 5000.
        games.PostToLeaderboard();
        Assert.Equal(5000, platform.Scores["YOUR_LEADERBOARD_ID"]);

        games.SignOut();
        Assert.False(games.Authenticated);
    }
}

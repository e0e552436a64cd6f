/*
 * Checks the title scene's Escape quit dialog, the tutorial paging and how often the ads scene is
 * inserted when level 1 loads. Each test reaches the title through LaunchTests.ToTitle. It then
 * reads results from scene objects, PlayerPrefs, Engine.QuitRequested and the level names
 * LaunchTests.Levels reports.
 */
using UnityEngine;
using Xunit;

/// <summary>The title's quit confirmation, the tutorial and the ad cadence.</summary>
[Collection("game")]
public class TitleTests
{
    /// <summary>
    /// The quit dialog disables this collider, so false means the menu is blocked behind the
    /// dialog.
    /// </summary>
    static bool MenuOpen => GameObject.Find("infinityBtn_Dummy").collider.enabled;

    /// <summary>
    /// Runs one frame after the key so the game handles it before the asserts.
    /// </summary>
    static void Key(KeyCode key)
    {
        Engine.Key(key);
        Engine.Frame();
    }

    [Fact]
    public void EscapeAsksBeforeQuitting()
    {
        LaunchTests.ToTitle();
        Key(KeyCode.Escape);
        Assert.NotNull(GameObject.Find("Mask"));
        Assert.False(MenuOpen);
        Play.Tap("Btn_No");
        Assert.Null(GameObject.Find("Mask"));
        Assert.True(MenuOpen);
        // After No, Escape only reopens the dialog; quitting needs Yes.
        Key(KeyCode.Escape);
        Assert.False(Engine.QuitRequested);
        Play.Tap("Btn_Yes");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void SecondEscapeQuits()
    {
        LaunchTests.ToTitle();
        Key(KeyCode.Escape);
        // A second Escape with the dialog still open quits at once.
        Key(KeyCode.Escape);
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void TutorialPagesAndReturnsToTitle()
    {
        LaunchTests.ToTitle();
        Play.Tap("tutorialBtn_Dummy");
        Engine.Run(1);
        TurtorialLogic tutorial = Play.Get<TurtorialLogic>("Main Camera");
        // A tap anywhere goes forward a page, a right swipe goes back, a left swipe forward, and
        // More_Up back.
        Play.Tap(0, 0);
        Engine.Run(0.6f);
        Assert.Equal(1, tutorial.pageIndex);
        Engine.Swipe(0, 0, 200, 0);
        Engine.Run(0.6f);
        Assert.Equal(0, tutorial.pageIndex);
        Engine.Swipe(200, 0, 0, 0);
        Engine.Run(0.6f);
        Assert.Equal(1, tutorial.pageIndex);
        Play.Tap("More_Up");
        Engine.Run(0.6f);
        Assert.Equal(0, tutorial.pageIndex);
        // More_Down steps through pages 1 to 7; EndTutor stays 0 until the tap past page 7 sets it
        // and returns to FrontEnd.
        for (int page = 1; page < 8; page++)
        {
            Play.Tap("More_Down");
            Engine.Run(0.6f);
            Assert.Equal(page, tutorial.pageIndex);
        }
        Assert.Equal(0, PlayerPrefs.GetInt("EndTutor"));
        Play.Tap("More_Down");
        Engine.Run(1.5f);
        Assert.Equal(1, PlayerPrefs.GetInt("EndTutor"));
        Assert.Equal("FrontEnd", Application.loadedLevelName);
    }

    [Fact]
    public void EveryFourthTitleEntryShowsAnAd()
    {
        LaunchTests.ToTitle();
        // ToTitle counts as the first entry, so only the third reload here, the fourth entry,
        // passes through Ads.
        Application.LoadLevel(1);
        Assert.Equal(new[] { "FrontEnd" }, LaunchTests.Levels(1));
        Application.LoadLevel(1);
        Assert.Equal(new[] { "FrontEnd" }, LaunchTests.Levels(1));
        Application.LoadLevel(1);
        Assert.Equal(new[] { "FrontEnd", "Ads", "FrontEnd" }, LaunchTests.Levels(0.5f));
    }

    [Fact]
    public void FailedAdAsksAdMobAndAdsSceneReturnsAfterItsWait()
    {
        LaunchTests.ToTitle();
        // Nothing is cached for this request, so the stand-in reports a failed interstitial.
        ChartboostAd.Instance().ShowInterstitial("Default");
        Engine.Run(0.1f);
        // The failed interstitial makes exactly one request to the other ad class.
        Assert.Equal(1, AdmobAd.Instance().InterstitialRequests);

        // With no listener the next interstitial is never seen to appear.
        Play.Get<ChartboostAdListener>("ChartboostAdListener").enabled = false;
        // A countdown of 1 sends the next title load through Ads, which leaves again within a
        // further second.
        GlobalConfigObject.AdCountDown = 1;
        Application.LoadLevel(1);
        Engine.Run(2.5f);
        Assert.Equal("Ads", Application.loadedLevelName);
        Engine.Run(1);
        Assert.Equal("FrontEnd", Application.loadedLevelName);
    }
}

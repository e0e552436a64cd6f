using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>From level 0 to the title menu.</summary>
[Collection("game")]
public class LaunchTests
{
    static readonly string[] Open = { "infinity", "1Min", "cubeWar", "shop", "tutorial" };

    /// <summary>Play on level 0, then frames until the title's buttons have slid in; returns the levels passed.</summary>
    public static List<string> ToTitle()
    {
        Play.Start();
        return PlayToTitle();
    }

    static List<string> PlayToTitle()
    {
        Engine.Run(1);
        Play.Tap("LoginPlayOff_ex2D");
        return Levels(8);
    }

    /// <summary>Runs frames for the given seconds; returns the level at the start and each level loaded since.</summary>
    public static List<string> Levels(float seconds)
    {
        List<string> levels = new List<string> { Application.loadedLevelName };
        for (int i = (int)(seconds * 60); i > 0; i--)
        {
            Engine.Frame();
            if (levels.Last() != Application.loadedLevelName)
            {
                levels.Add(Application.loadedLevelName);
            }
        }
        return levels;
    }

    [Fact]
    public void PlayReachesTitleByWayOfAds()
    {
        Assert.Equal(new[] { "Login", "FrontEnd", "Ads", "FrontEnd" }, ToTitle());
        Assert.All(Open, b => Assert.True(Play.Visible(b + "Off_ex2D"), b));
        Assert.False(Play.Visible("freeOff_ex2D"));
        Assert.False(GameObject.Find("freeBtn_Dummy").collider.enabled);
    }

    [Fact]
    public void FreeButtonOpensWithTournamentService()
    {
        Play.Start();
        Cashplay.Client.IsAvailable = true;
        PlayToTitle();
        Assert.True(Play.Visible("freeOff_ex2D"));
    }
}

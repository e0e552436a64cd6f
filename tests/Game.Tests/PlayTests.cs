using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The shop, the game scene and its modes, special cubes and menus, played through levels 2 and 3.</summary>
[Collection("game")]
public class PlayTests
{
    static QubeObject Cube(int x, int y) => BasicGameLogic.GetQubeByIndex(x, y);

    static int CubeCount() => Enumerable.Range(0, 9 * 14).Count(i => Cube(i % 9, i / 9) != null);

    static string Text(string name) => Play.Get<exSpriteFont>(name).text;

    static BasicGameLogic.ModeInfo Mode(BasicGameLogic.ModeType type) => BasicGameLogic.ModesInfo[(int)type];

    /// <summary>Loads the game scene in a mode with the specials chosen, drops the opening layout and taps its key cube.</summary>
    static void StartGame(GlobalConfigObject.GameMode mode, params int[] specials)
    {
        Play.Start();
        GlobalConfigObject.SetGameMode(mode);
        foreach (int id in specials)
        {
            GlobalConfigObject.SetPurchasedCubeID(id);
        }
        UnityEngine.Random.seed = 1;
        Application.LoadLevel(3);
        Engine.Run(5);
        Play.Tap(0, -270);
        Engine.Run(4);
        Assert.True(BasicGameLogic.IsGameReady());
    }

    /// <summary>
    /// Replaces the board by rows of letters (top row first, bottom row last; R B Y G normal, P D H W U X F T
    /// special, '.' empty) and stops spawning, so a test plays a known board.
    /// </summary>
    static void Layout(params string[] rows)
    {
        Mode(BasicGameLogic.ModeType.FREEZE).isModeOn = true;
        Mode(BasicGameLogic.ModeType.FREEZE).ModeTimeSum = 1000;
        BasicGameLogic logic = BasicGameLogic.Instance;
        GameObject[] prefabs = { logic.PyramidQubePerfab, logic.DiamondQubePerfab, logic.BlackholeQubePerfab, logic.PowerQubePerfab,
            logic.DuplicateQubePerfab, logic.X2QubePerfab, logic.FreezeQubePerfab, logic.BulletTimeQubePerfab };
        for (int x = 0; x < 9; x++)
        {
            for (int y = 0; y < 14; y++)
            {
                if (Cube(x, y) != null)
                {
                    Object.Destroy(Cube(x, y).gameObject);
                    BasicGameLogic.SetQubeTableByIdx(null, x, y);
                }
                int row = y - (14 - rows.Length);
                int id = row < 0 ? -1 : "RBYG.PDHWUXFT".IndexOf(rows[row][x]);
                if (id < 0 || id == 4)
                {
                    continue;
                }
                Vector3 pos = new Vector3(-240 + 60 * x, 510 - 60 * y, 0);
                GameObject go = (GameObject)Object.Instantiate(id < 4 ? logic.QubePrefab : prefabs[id - 5], pos, Quaternion.identity);
                QubeObject q = go.GetComponent<QubeObject>();
                q.SetProps(id);
                q.SetQubeTableInfo(x, y, pos.x, pos.y);
                BasicGameLogic.SetQubeTableByIdx(q, x, y);
                q.StopDrop();
            }
        }
        Engine.Frame();
    }

    /// <summary>A full board where no two neighbours share a colour, so nothing can be collected.</summary>
    static string[] FullBoard() => Enumerable.Range(0, 14).Select(y => y % 2 == 0 ? "RBRBRBRBR" : "BRBRBRBRB").ToArray();

    [Fact]
    public void Endless_FromTitleThroughShop_OpeningLayoutKeyCubeCountdownThenSpawns()
    {
        Play.Start();
        Play.Tap("LoginPlayBtn_Dummy");
        Engine.Run(6);
        GlobalConfigObject.SetNumCubes(1000);
        Play.Tap("infinityBtn_Dummy");
        Engine.Run(3);
        Assert.Equal("RCBuyCubeMenu", Application.loadedLevelName);
        Play.Tap("launchCubeBtn_Dummy");
        Play.Tap("playBtn_Dummy");
        Engine.Run(3);
        Assert.Equal("RocketQubeGame", Application.loadedLevelName);
        Assert.Equal(new[] { 3 }, GlobalConfigObject.GetPurchasedCubeID());
        Assert.Equal(400, GlobalConfigObject.GetNumCubes());

        Engine.Run(3);
        Assert.Equal(23, CubeCount());
        Assert.True(Cube(4, 13).isKeyCube);
        Assert.True(Play.Visible("TargetHint(Clone)"));
        Play.Tap(-240, -270);
        Engine.Run(2);
        Assert.Equal(QubeObject.QubeStatus.IDLE, Cube(0, 13).m_qubeStatus);
        Assert.False(Play.Get<GameCountdownToStart>("titleCountDown_Dummy").CorrectLaunch);

        Play.Tap(0, -270);
        Engine.Run(1.2f);
        Assert.True(Play.Visible("countdown_03_ex2D"));
        Assert.False(BasicGameLogic.IsGameReady());
        Engine.Run(3);
        Assert.True(BasicGameLogic.IsGameReady());
        int cleared = CubeCount();
        Engine.Run(3);
        Assert.True(CubeCount() > cleared + 3);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void Tap_CollectsSameColourGroupAndLaunches_CarriesAboveAndCombos_LoneCubeIgnored()
    {
        StartGame(GlobalConfigObject.GameMode.INFINITY);
        Layout("....Y....", "....G....", "....Y....", "....G....", "....Y....", "....G....", "....Y....", "....G....",
            "....Y....", "....B....", "Y...B....", "G..RR...G");
        Play.Tap(-240, -270);
        Engine.Run(1);
        Assert.Equal(QubeObject.QubeStatus.IDLE, Cube(0, 13).m_qubeStatus);
        Assert.Equal("0", Text("score_ex2D"));

        Play.Tap(0, -150);
        Assert.Equal(QubeObject.QubeStatus.COLLECTING, Cube(4, 12).m_qubeStatus);
        Engine.Run(0.25f);
        Assert.Equal(QubeObject.QubeStatus.LAUNCHING, Cube(4, 11).m_qubeStatus);
        Assert.All(Enumerable.Range(2, 9), y => Assert.Equal(QubeObject.QubeStatus.CARRIED, Cube(4, y).m_qubeStatus));
        Play.Tap(0, -270);
        Engine.Run(4);
        Assert.Equal(1, BasicGameLogic.GetComboTimes());
        Assert.Equal("1", Text("combo_ex2D"));
        Assert.Equal("14", Text("cubes_ex2D"));
        Assert.True(int.Parse(Text("score_ex2D")) > 140);
        Assert.Equal(2, CubeCount());
    }
}

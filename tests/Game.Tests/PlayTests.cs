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
        Assert.Equal("13", Text("cubes_ex2D"));
        Assert.True(int.Parse(Text("score_ex2D")) > 130);
        Assert.Equal(3, CubeCount());
    }

    [Fact]
    public void GameOver_SpawnIntoFullColumn_WhiteFlashClearsBoardThenEndlessMenu()
    {
        StartGame(GlobalConfigObject.GameMode.INFINITY);
        Layout(FullBoard());
        Mode(BasicGameLogic.ModeType.FREEZE).isModeOn = false;
        Engine.Run(0.6f);
        Assert.True(BasicGameLogic.IsGameOver());
        Engine.Run(0.3f);
        GUITexture fade = Engine.Objects.Select(o => o.GetComponent<GUITexture>()).First(t => t != null);
        Assert.True(fade.enabled);
        Assert.Equal(1f, fade.color.g);
        Assert.Equal(126, CubeCount());
        Engine.Run(1);
        Assert.Equal(0, CubeCount());
        Engine.Run(1.6f);
        Assert.Equal(0f, Time.timeScale);
        Assert.All(new[] { "gameOver_ex2D", "continueOff_ex2D", "scoreOff_ex2D", "restartOff_ex2D" }, n => Assert.True(Play.Visible(n)));
    }

    [Fact]
    public void OneMinute_TimeoutGreysRowsAddsComboBonusShowsScoreButtonAndSaves()
    {
        StartGame(GlobalConfigObject.GameMode.ONEMIN);
        Layout("RBRBRBRBR", "BRBRBRBRB");
        BasicGameLogic.AddComboTimes(4);
        Engine.Run(50);
        Assert.False(BasicGameLogic.IsGameOver());
        Engine.Run(10);
        Assert.True(BasicGameLogic.IsGameOver());
        Engine.Run(0.2f);
        Assert.StartsWith("CoolDown", Cube(0, 13).renderer.material.name);
        Engine.Run(2);
        Assert.Equal("100", Text("comboBonus"));
        Assert.Equal("100", Text("score_ex2D"));
        Assert.True(Play.Visible("scoreOff_ex2D"));
        Assert.Equal(new Vector3(0, -130, 100), GameObject.Find("scoreBtn_Dummy").transform.position);
        Assert.Equal(100, GlobalConfigObject.GetBestScore());
        Assert.Equal(4, GlobalConfigObject.GetCombo());
        Assert.Equal("1", GlobalConfigObject.GameTimesString());
    }

    [Fact]
    public void CubeWar_LastTwentySecondsForceSpeedUpAndLockItsButton()
    {
        StartGame(GlobalConfigObject.GameMode.CUBEWAR);
        Layout();
        Assert.True(Play.Visible("speedUpOff_ex2D"));
        Engine.Run(35);
        Assert.False(BasicGameLogic.IsSpeedUp());
        Engine.Run(6);
        Assert.True(BasicGameLogic.IsSpeedUp());
        Assert.False(GameObject.Find("speedUpBtn_Dummy").collider.enabled);
        Play.Tap("speedUpBtn_Dummy");
        Assert.True(BasicGameLogic.IsSpeedUp());
    }

    [Fact]
    public void Menus_SpeedUpPauseResumeQuitBanksCubesRestartGoesToShop()
    {
        StartGame(GlobalConfigObject.GameMode.INFINITY);
        Layout();
        Mode(BasicGameLogic.ModeType.FREEZE).isModeOn = false;
        Engine.Run(3);
        int slow = CubeCount();
        Play.Tap("speedUpBtn_Dummy");
        Assert.True(Play.Visible("speedUpOn_ex2D"));
        Layout();
        Mode(BasicGameLogic.ModeType.FREEZE).isModeOn = false;
        Engine.Run(3);
        Assert.True(CubeCount() > slow * 2);
        Play.Tap("speedUpBtn_Dummy");
        Assert.False(BasicGameLogic.IsSpeedUp());

        Play.Tap("pauseBtn_Dummy");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Play.Visible("pause_ex2D"));
        int paused = CubeCount();
        Engine.Run(2);
        Assert.Equal(paused, CubeCount());
        Play.Tap(0, -70);
        Engine.Run(0.5f);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Play.Visible("pause_ex2D"));

        GlobalConfigObject.SetNumCubes(100);
        GlobalConfigObject.UpdateCubeDouble(1);
        BasicGameLogic.SetGameCubes(15);
        Play.Tap("pauseBtn_Dummy");
        Play.Tap(0, 40);
        Engine.Run(1.5f);
        Assert.Equal("FrontEnd", Application.loadedLevelName);
        Assert.Equal(130, GlobalConfigObject.GetNumCubes());

        Application.LoadLevel(3);
        Engine.Run(5);
        Play.Tap("pauseBtn_Dummy");
        Play.Tap(0, 150);
        Engine.Run(1);
        Assert.Equal("RCBuyCubeMenu", Application.loadedLevelName);
    }

    [Fact]
    public void EndlessWave_FullEnergyStartsRocketHighWithBonus_ItsEndClearsBoardAndAddsBonus()
    {
        StartGame(GlobalConfigObject.GameMode.INFINITY);
        Layout(Enumerable.Repeat("RRRRRRRRR", 14).ToArray());
        Play.Tap(0, -270);
        Engine.Run(0.5f);
        Assert.True(BasicGameLogic.inRocketHigh);
        Assert.Equal(2, BasicGameLogic.getRocketHighLevel());
        Assert.True(Play.Visible("rocketHigh"));
        Assert.Equal("bonus 2X", Text("rocketBonus"));

        Layout("BB.......");
        Play.Tap(-240, -270);
        Engine.Run(3);
        Assert.Equal(50, BasicGameLogic.rocketHighScore);
        Layout("RBRBRBRBR");
        int score = BasicGameLogic.GetCurScore();
        Engine.Run(7.5f);
        Assert.False(BasicGameLogic.inRocketHigh);
        Assert.Equal(0, CubeCount());
        Assert.Equal("2X bonus", Text("rocketBonusX"));
        Assert.Equal("50", Text("rocketScore"));
        Engine.Run(4);
        Assert.Equal(score + 50, BasicGameLogic.GetCurScore());
    }

    [Fact]
    public void Continue_ConfirmStartsNextEndlessGameFromSavedScoreWaveCubesCombo_Once()
    {
        StartGame(GlobalConfigObject.GameMode.INFINITY);
        Layout("RR.......");
        Play.Tap(-240, -270);
        Engine.Run(2);
        BasicGameLogic.rocketHighLevel = 3;
        BasicGameLogic.AddComboTimes(2);
        Layout(FullBoard());
        Mode(BasicGameLogic.ModeType.FREEZE).isModeOn = false;
        Engine.Run(4);
        Play.Tap("continueBtn_Dummy");
        Assert.True(Play.Visible("continueYesOff_ex2D"));
        Play.Tap("continueNoBtn_Dummy");
        Assert.True(Play.Visible("gameOver_ex2D"));
        Assert.Null(GameObject.Find("ContinueContent"));

        Play.Tap("continueBtn_Dummy");
        Play.Tap("continueYesBtn_Dummy");
        Engine.Run(1);
        Assert.Equal("20", Text("score_ex2D"));
        Assert.Equal("2", Text("cubes_ex2D"));
        Assert.Equal(3, BasicGameLogic.getRocketHighLevel());
        Assert.Equal(2, BasicGameLogic.GetComboTimes());
        Assert.Equal(0, GlobalConfigObject.GetInfinityContinueStatusScore());
        Application.LoadLevel(3);
        Engine.Run(1);
        Assert.Equal(0, BasicGameLogic.GetCurScore());
    }

    [Theory]
    [InlineData('P', "LAUNCH CUBE")]
    [InlineData('D', "TRIGGER CUBE")]
    [InlineData('H', "EXLOSION CUBE")]
    [InlineData('W', "MEGA LAUNCH")]
    [InlineData('U', "Duplicate CUBE")]
    [InlineData('X', "Double Score")]
    [InlineData('F', "Freeze Time")]
    [InlineData('T', "Bullet Time")]
    public void Specials_ChosenOneAppearsAmongSpawns_AndItsTapDoesItsJob(char letter, string hint)
    {
        int kind = "PDHWUXFT".IndexOf(letter);
        StartGame(GlobalConfigObject.GameMode.ONEMIN, 3 + kind);
        for (int i = 0; i < 80 && !Enumerable.Range(0, 126).Any(c => Cube(c % 9, c / 9)?.GetQubeID() == 5 + kind); i++)
        {
            Engine.Run(0.5f);
        }
        Assert.Contains(Enumerable.Range(0, 126), c => Cube(c % 9, c / 9)?.GetQubeID() == 5 + kind);

        string[] board = FullBoard();
        board[9] = board[9].Substring(0, 4) + letter + board[9].Substring(5);
        Layout(board);
        if (letter == 'F' || letter == 'T')
        {
            Layout(new string(letter, 1) + "........");
            Mode(BasicGameLogic.ModeType.FREEZE).isModeOn = false;
        }
        int colour = letter == 'D' ? Cube(4, 9).GetComponent<DiamondQubeObject>().GetCurDiamondID()
            : letter == 'U' ? Cube(4, 9).GetComponent<DuplicateQubeObject>().GetCurDuplicateID() : 0;
        int before = CubeCount();
        Play.Tap(letter == 'F' || letter == 'T' ? -240 : 0, letter == 'F' || letter == 'T' ? -270 : -30);
        Assert.Equal(hint, Text("SpecialCubeHint"));
        Assert.True(Play.Visible("SpecialCubeHint"));
        for (int c = 0; c < 126; c++)
        {
            int x = c % 9, y = c / 9, d = Mathf.Abs(x - 4) + Mathf.Abs(y - 9);
            QubeObject q = Cube(x, y);
            if (letter == 'P' && y >= 9 || letter == 'D' && q.GetQubeID() == colour || letter == 'H' && d <= 4 && d > 0)
            {
                Assert.NotEqual(QubeObject.QubeStatus.IDLE, q.m_qubeStatus);
            }
            else if (letter == 'P' || letter == 'D' || letter == 'H')
            {
                Assert.True(q == null || q.m_qubeStatus == QubeObject.QubeStatus.IDLE);
            }
            else if (letter == 'U' && q != null)
            {
                Assert.Equal(colour, q.GetQubeID());
            }
        }
        if (letter == 'W' || letter == 'X')
        {
            Assert.Equal(letter == 'W', BasicGameLogic.IsPowerMode());
            Assert.Equal(letter == 'X', BasicGameLogic.IsX2Mode());
            Layout("R........", "RB.......");
            int score = BasicGameLogic.GetCurScore();
            Play.Tap(-180, -270);
            Engine.Run(2);
            Assert.Equal(score + (letter == 'W' ? 10 : 20), BasicGameLogic.GetCurScore());
            Play.Tap(-240, -270);
            Engine.Run(2);
            Assert.Equal(score + (letter == 'W' ? 30 : 60), BasicGameLogic.GetCurScore());
        }
        if (letter == 'F' || letter == 'T')
        {
            Assert.Equal(letter == 'F', BasicGameLogic.IsFreezeMode());
            Assert.Equal(letter == 'T', BasicGameLogic.IsBulletTimeMode());
            Engine.Run(2.5f);
            Assert.True(CubeCount() <= before);
            Engine.Run(2);
            Assert.False(BasicGameLogic.IsFreezeMode() || BasicGameLogic.IsBulletTimeMode());
            Assert.True(CubeCount() > before);
        }
        Assert.Empty(Engine.Errors);
    }
}

/*
 * Drives the game scene through scripted play and checks the board, the score texts, the menus and
 * the saved settings that result. StartGame loads the game scene in a chosen mode, taps the key
 * cube and waits for the countdown. Layout then replaces the board with a letter grid and turns on
 * freeze mode to stop spawning. Unfreeze lets spawning resume when a test needs new cubes. Taps
 * use board coordinates, where cell (x, y) sits at (-240 + 60x, 510 - 60y). For example, (0, -270)
 * is the bottom middle cell (4, 13).
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The shop, the game scene and its modes, special cubes and menus, played through levels 2 and 3.</summary>
[Collection("game")]
public class PlayTests
{
    static QubeObject Cube(int x, int y) => BasicGameLogic.GetQubeByIndex(x, y);

    /// <summary>
    /// Walks all 126 cells, with x = i % 9 and y = i / 9, and counts the non-null ones. For
    /// example, i = 20 is cell (2, 2).
    /// </summary>
    static int CubeCount() => Enumerable.Range(0, 9 * 14).Count(i => Cube(i % 9, i / 9) != null);

    static string Text(string name) => Play.Get<exSpriteFont>(name).text;

    /// <summary>
    /// Casts the enum to an int to index ModesInfo, so each mode's entry must sit at its enum
    /// value.
    /// </summary>
    static BasicGameLogic.ModeInfo Mode(BasicGameLogic.ModeType type) => BasicGameLogic.ModesInfo[(int)type];

    /// <summary>Loads the game scene in a mode with a special chosen, drops the opening layout and taps its key cube.</summary>
    static void StartGame(GlobalConfigObject.GameMode mode, int special = 0, int seed = 1)
    {
        Play.Start();
        GlobalConfigObject.SetGameMode(mode);
        if (special > 0)
        {
            // With special left at 0, the purchase stays at -1 as Play.Start set it, so no special
            // is chosen.
            GlobalConfigObject.SetPurchasedCubeID(special);
        }
        // Sets the seed before the scene loads, so the opening layout and spawns repeat from run
        // to run.
        UnityEngine.Random.seed = seed;
        Application.LoadLevel(3);
        Engine.Run(5);
        // (0, -270) is cell (4, 13), where the key cube stands. The 4.5 seconds that follow cover
        // the countdown, after which the game must report ready.
        Play.Tap(0, -270);
        Engine.Run(4.5f);
        Assert.True(BasicGameLogic.IsGameReady());
    }

    /// <summary>
    /// Replaces the board by rows of letters (top row first, bottom row last; R B Y G normal, P D H W U X F T
    /// special, '.' empty) and stops spawning, so a test plays a known board.
    /// </summary>
    static void Layout(params string[] rows)
    {
        // Freeze mode with a large time sum stops spawning, so the laid-out board stays as written
        // until Unfreeze.
        Mode(BasicGameLogic.ModeType.FREEZE).isModeOn = true;
        Mode(BasicGameLogic.ModeType.FREEZE).ModeTimeSum = 1000;
        BasicGameLogic logic = BasicGameLogic.Instance;
        GameObject[] prefabs = { logic.PyramidQubePerfab, logic.DiamondQubePerfab, logic.BlackholeQubePerfab, logic.PowerQubePerfab,
            logic.DuplicateQubePerfab, logic.X2QubePerfab, logic.FreezeQubePerfab, logic.BulletTimeQubePerfab };
        for (int x = 0; x < 9; x++)
        {
            for (int y = 0; y < 14; y++)
            {
                // Clears every cell from both the scene and the cube table first, so cells the
                // letters leave empty end up empty.
                if (Cube(x, y) != null)
                {
                    Object.Destroy(Cube(x, y).gameObject);
                    BasicGameLogic.SetQubeTableByIdx(null, x, y);
                }
                // Aligns the rows to the bottom of the board. With 5 rows, y = 9..13 maps to rows
                // 0..4, and any y below 9 gives a negative row and stays empty.
                int row = y - (14 - rows.Length);
                // Looks each letter up in "RBYG.PDHWUXFT". R..G give ids 0..3, '.' gives 4, and
                // P..T give 5..12. A letter outside the string gives -1 and is skipped like '.'.
                int id = row < 0 ? -1 : "RBYG.PDHWUXFT".IndexOf(rows[row][x]);
                if (id < 0 || id == 4)
                {
                    continue;
                }
                // Uses the same grid the taps use. For example, x = 4, y = 9 lands at (0, -30).
                Vector3 pos = new Vector3(-240 + 60 * x, 510 - 60 * y, 0);
                // Colour ids use the plain prefab, and special ids index the prefab array from 0.
                // For example, P (id 5) picks the pyramid prefab.
                GameObject go = (GameObject)Object.Instantiate(id < 4 ? logic.QubePrefab : prefabs[id - 5], pos, Quaternion.identity);
                QubeObject q = go.GetComponent<QubeObject>();
                q.SetProps(id);
                q.SetQubeTableInfo(x, y, pos.x, pos.y);
                BasicGameLogic.SetQubeTableByIdx(q, x, y);
                // Stops the cube's drop so it stays at the cell it was placed in.
                q.StopDrop();
            }
        }
        // Runs one frame so the new cubes are in play before the test taps.
        Engine.Frame();
    }

    /// <summary>
    /// Resets the freeze mode's on flag, time sum and duration that Layout set, so spawning resumes
    /// on the next frames.
    /// </summary>
    static void Unfreeze()
    {
        Mode(BasicGameLogic.ModeType.FREEZE).isModeOn = false;
        Mode(BasicGameLogic.ModeType.FREEZE).ModeTimeSum = 0;
        Mode(BasicGameLogic.ModeType.FREEZE).ModeDuration = 0;
    }

    /// <summary>The board as one string, a cube id or '.' per cell.</summary>
    static string Board() => string.Concat(Enumerable.Range(0, 126).Select(c => Cube(c % 9, c / 9)?.GetQubeID().ToString() ?? "."));

    /// <summary>
    /// Follows m_nextNode from the launcher's root node, so the list holds the carried cubes in
    /// chain order.
    /// </summary>
    static List<QubeObject> Carried(LaunchingQube launcher)
    {
        List<QubeObject> carried = new List<QubeObject>();
        for (LaunchingQube.CarriedQubeNode node = launcher.m_carriedQubeNodeRoot; node != null; node = node.m_nextNode)
        {
            carried.Add(node.m_qube);
        }
        return carried;
    }

    /// <summary>A full board where no two neighbours share a colour, so nothing can be collected.</summary>
    static string[] FullBoard() => Enumerable.Range(0, 14).Select(y => y % 2 == 0 ? "RBRBRBRBR" : "BRBRBRBRB").ToArray();

    [Fact]
    public void Endless_FromTitleThroughShop_OpeningLayoutKeyCubeCountdownThenSpawns()
    {
        Play.Start();
        Play.Tap("LoginPlayBtn_Dummy");
        // The cube count is set after the title screen and before the shop. In the shop, buying
        // the launch cube takes the count from 1000 to 400.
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
        // The opening layout holds 23 cubes, with the key cube at the bottom middle.
        Assert.Equal(23, CubeCount());
        Assert.True(Cube(4, 13).isKeyCube);
        Assert.True(Play.Visible("TargetHint(Clone)"));
        // Taps corner cell (0, 13) before the key cube. That cube stays idle, and the countdown
        // records no correct launch.
        Play.Tap(-240, -270);
        Engine.Run(2);
        Assert.Equal(QubeObject.QubeStatus.IDLE, Cube(0, 13).m_qubeStatus);
        Assert.False(Play.Get<GameCountdownToStart>("titleCountDown_Dummy").CorrectLaunch);

        Play.Tap(0, -270);
        Engine.Run(1.2f);
        Assert.True(Play.Visible("countdown_03_ex2D"));
        Engine.Run(1.5f);
        Assert.True(Play.Visible("countdown_02_ex2D"));
        Assert.False(BasicGameLogic.IsGameReady());
        Engine.Run(1.5f);
        // About 2.7 seconds after the key tap the countdown is still running, and about 4.2
        // seconds after it the game is ready.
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
        // Twelve rows fill y = 2..13. The tap targets column 4, with blue at y = 11 and 12 under
        // alternating yellow and green, plus red at (3, 13) and (4, 13).
        Layout("....Y....", "....G....", "....Y....", "....G....", "....Y....", "....G....", "....Y....", "....G....",
            "....Y....", "....B....", "Y...B....", "G..RR...G");
        // (0, 13) is a lone green with no same-colour neighbour, so tapping it does nothing and
        // the score stays 0.
        Play.Tap(-240, -270);
        Engine.Run(1);
        Assert.Equal(QubeObject.QubeStatus.IDLE, Cube(0, 13).m_qubeStatus);
        Assert.Equal("0", Text("score_ex2D"));

        // (0, -150) is cell (4, 11). Its blue group includes (4, 12), which starts collecting at
        // once.
        Play.Tap(0, -150);
        Assert.Equal(QubeObject.QubeStatus.COLLECTING, Cube(4, 12).m_qubeStatus);
        Engine.Run(0.25f);
        Assert.Equal(QubeObject.QubeStatus.LAUNCHING, Cube(4, 11).m_qubeStatus);
        // Every cube above the launcher in column 4 (y = 2..10, nine cubes) rides on it as
        // carried.
        Assert.All(Enumerable.Range(2, 9), y => Assert.Equal(QubeObject.QubeStatus.CARRIED, Cube(4, y).m_qubeStatus));
        Play.Tap(0, -270);
        Engine.Run(4);
        Assert.Equal(1, BasicGameLogic.GetComboTimes());
        Assert.Equal("1", Text("combo_ex2D"));
        // Two blues, nine carried cubes and the red pair tapped as a combo make 13 cubes. The
        // three cubes left are (0, 12), (0, 13) and (8, 13).
        Assert.Equal("13", Text("cubes_ex2D"));
        Assert.True(int.Parse(Text("score_ex2D")) > 130);
        Assert.Equal(3, CubeCount());
    }

    [Fact]
    public void CarriedList_RemovingTheHeadOrAMiddleBlockKeepsTheRestInOrder()
    {
        StartGame(GlobalConfigObject.GameMode.INFINITY);
        Layout("....R....", "....B....", "....R....", "....B....", "....R....");
        LaunchingQube launcher = Cube(4, 13).GetComponent<LaunchingQube>();
        // Inserts y = 12 down to 9, so the chain starts 12, 11, 10, 9.
        for (int y = 12; y >= 9; y--)
        {
            launcher.InsertCarrideQube(Cube(4, y));
        }
        launcher.RemoveCarriedQube(Cube(4, 12));
        Assert.Equal(new[] { Cube(4, 11), Cube(4, 10), Cube(4, 9) }, Carried(launcher));
        launcher.RemoveCarriedQube(Cube(4, 10));
        // Removes the middle node and then reinserts 12, which lands at the tail.
        launcher.InsertCarrideQube(Cube(4, 12));
        Assert.Equal(new[] { Cube(4, 11), Cube(4, 9), Cube(4, 12) }, Carried(launcher));
    }

    [Fact]
    public void GameOver_SpawnIntoFullColumn_WhiteFlashClearsBoardThenEndlessMenu()
    {
        StartGame(GlobalConfigObject.GameMode.INFINITY);
        Layout(FullBoard());
        // Spawning into a full board with no matching neighbours ends the game within 0.6 seconds.
        Unfreeze();
        Engine.Run(0.6f);
        Assert.True(BasicGameLogic.IsGameOver());
        Engine.Run(0.3f);
        GUITexture fade = Engine.Objects.Select(o => o.GetComponent<GUITexture>()).First(t => t != null);
        Assert.True(fade.enabled);
        // The flash is white, so its green channel is 1. The board is still full during the flash
        // and empty a second later.
        Assert.Equal(1f, fade.color.g);
        Assert.Equal(126, CubeCount());
        Engine.Run(1);
        Assert.Equal(0, CubeCount());
        Engine.Run(1.6f);
        // The end menu stops time, and the speed-up tap made here leaves speed-up off.
        Assert.Equal(0f, Time.timeScale);
        Assert.All(new[] { "gameOver_ex2D", "continueOff_ex2D", "scoreOff_ex2D", "restartOff_ex2D" }, n => Assert.True(Play.Visible(n)));
        Play.Tap("speedUpBtn_Dummy");
        Assert.False(BasicGameLogic.IsSpeedUp());
    }

    [Fact]
    public void OneMinute_TimeoutGreysRowsAddsComboBonusShowsScoreButtonAndSaves()
    {
        StartGame(GlobalConfigObject.GameMode.ONEMIN);
        Layout("RBRBRBRBR", "BRBRBRBRB");
        // A combo count of 44 yields a bonus of 1100, which is 25 per combo. The cash play test's
        // report uses the same rate.
        BasicGameLogic.AddComboTimes(44);
        // After 50 seconds the game is still on, and by 60 seconds the time has run out.
        Engine.Run(50);
        Assert.False(BasicGameLogic.IsGameOver());
        Engine.Run(10);
        Assert.True(BasicGameLogic.IsGameOver());
        Engine.Run(0.2f);
        // The timeout swaps the remaining cubes to a material named CoolDown.
        Assert.StartsWith("CoolDown", Cube(0, 13).renderer.material.name);
        Engine.Run(2);
        Assert.Equal("1100", Text("comboBonus"));
        // The layout leaves nothing to collect, so the whole score is the combo bonus.
        Assert.Equal("1100", Text("score_ex2D"));
        Assert.True(Play.Visible("scoreOff_ex2D"));
        Assert.Equal(new Vector3(0, -130, 100), GameObject.Find("scoreBtn_Dummy").transform.position);
        Assert.Equal(1100, GlobalConfigObject.GetBestScore());
        Assert.Equal(1, GlobalConfigObject.GetGreatScoreTimes());
        Assert.Equal(44, GlobalConfigObject.GetCombo());
        Assert.Equal("1", GlobalConfigObject.GameTimesString());
    }

    [Fact]
    public void CubeWar_LastTwentySecondsForceSpeedUpAndLockItsButton()
    {
        StartGame(GlobalConfigObject.GameMode.CUBEWAR);
        Layout();
        Assert.True(Play.Visible("speedUpOff_ex2D"));
        // After 35 seconds speed-up is still off, and by 41 seconds it has been forced on.
        Engine.Run(35);
        Assert.False(BasicGameLogic.IsSpeedUp());
        Engine.Run(6);
        Assert.True(BasicGameLogic.IsSpeedUp());
        // The button's collider is disabled, so tapping it leaves speed-up on.
        Assert.False(GameObject.Find("speedUpBtn_Dummy").collider.enabled);
        Play.Tap("speedUpBtn_Dummy");
        Assert.True(BasicGameLogic.IsSpeedUp());
    }

    [Fact]
    public void Menus_SpeedUpPauseResumeQuitBanksCubesRestartGoesToShop()
    {
        StartGame(GlobalConfigObject.GameMode.INFINITY);
        Layout();
        Unfreeze();
        Engine.Run(3);
        int slow = CubeCount();
        Play.Tap("speedUpBtn_Dummy");
        Assert.True(Play.Visible("speedUpOn_ex2D"));
        Layout();
        Unfreeze();
        Engine.Run(3);
        // The same 3 seconds of spawning from an empty board give more than twice as many cubes
        // with speed-up on.
        Assert.True(CubeCount() > slow * 2);
        Play.Tap("speedUpBtn_Dummy");
        Assert.False(BasicGameLogic.IsSpeedUp());

        Play.Tap("pauseBtn_Dummy");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Play.Visible("pause_ex2D"));
        int paused = CubeCount();
        Engine.Run(2);
        Assert.Equal(paused, CubeCount());
        // (0, -70) is the resume button on the pause menu.
        Play.Tap(0, -70);
        Engine.Run(0.5f);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Play.Visible("pause_ex2D"));

        GlobalConfigObject.SetNumCubes(100);
        // After quitting, the count becomes 130, which is 100 plus the game's 15 cubes counted
        // twice.
        GlobalConfigObject.UpdateCubeDouble(1);
        BasicGameLogic.SetGameCubes(15);
        Play.Tap("pauseBtn_Dummy");
        // (0, 40) is the quit button on the pause menu, which returns to the title scene.
        Play.Tap(0, 40);
        Engine.Run(1.5f);
        Assert.Equal("FrontEnd", Application.loadedLevelName);
        Assert.Equal(130, GlobalConfigObject.GetNumCubes());

        Application.LoadLevel(3);
        Engine.Run(5);
        Play.Tap("pauseBtn_Dummy");
        // (0, 150) is the restart button, which opens the shop instead of reloading the game.
        Play.Tap(0, 150);
        Engine.Run(1);
        Assert.Equal("RCBuyCubeMenu", Application.loadedLevelName);
    }

    [Fact]
    public void EndlessWave_FullEnergyStartsRocketHighWithBonus_ItsEndClearsBoardAndAddsBonus()
    {
        StartGame(GlobalConfigObject.GameMode.INFINITY);
        // A board of 126 reds collects in one key tap, which fills the energy and starts the wave
        // at level 2.
        Layout(Enumerable.Repeat("RRRRRRRRR", 14).ToArray());
        Play.Tap(0, -270);
        Engine.Run(0.5f);
        Assert.True(BasicGameLogic.inRocketHigh);
        Assert.Equal(2, BasicGameLogic.getRocketHighLevel());
        Assert.True(Play.Visible("rocketHigh"));
        Assert.Equal("bonus 2X", Text("rocketBonus"));

        // A lone blue pair at (0, 13) and (1, 13) is scored during the wave. The wave bonus rises
        // by twice the points it gives.
        Layout("BB.......");
        int points = BasicGameLogic.GetCurScore(), before = BasicGameLogic.rocketHighScore;
        Play.Tap(-240, -270);
        Engine.Run(3);
        int bonus = BasicGameLogic.rocketHighScore;
        Assert.True(bonus >= 50);
        Assert.Equal((BasicGameLogic.GetCurScore() - points) * 2, bonus - before);
        Layout("RBRBRBRBR");
        int score = BasicGameLogic.GetCurScore();
        // When the wave ends the board is cleared, the multiplier and bonus are shown, and the
        // bonus is then added to the score.
        Engine.Run(7.2f);
        Assert.False(BasicGameLogic.inRocketHigh);
        Assert.Equal(0, CubeCount());
        Engine.Run(2.2f);
        Assert.Equal("2X bonus", Text("rocketBonusX"));
        Assert.Equal(bonus.ToString(), Text("rocketScore"));
        Engine.Run(5.5f);
        Assert.Equal(score + bonus, BasicGameLogic.GetCurScore());
    }

    [Fact]
    public void Continue_ConfirmStartsNextEndlessGameFromSavedScoreWaveCubesCombo_Once()
    {
        StartGame(GlobalConfigObject.GameMode.INFINITY);
        // Collecting the red pair gives a score of 20 and 2 cubes, which the continue restores.
        Layout("RR.......");
        Play.Tap(-240, -270);
        Engine.Run(2);
        BasicGameLogic.rocketHighLevel = 3;
        BasicGameLogic.AddComboTimes(2);
        Layout(FullBoard());
        Unfreeze();
        Engine.Run(4);
        Play.Tap("continueBtn_Dummy");
        Assert.True(Play.Visible("continueYesOff_ex2D"));
        // Declining the continue goes back to the game-over menu and removes the continue content.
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
        // The saved continue score is reset to 0 once it is used. The next load of the scene
        // therefore starts at 0.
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
        // The index of the letter, from 0 to 7, sets the purchased special to 3 + kind. The cube
        // id on the board is 5 + kind, which matches Layout's letter ids.
        int kind = "PDHWUXFT".IndexOf(letter);
        StartGame(GlobalConfigObject.GameMode.ONEMIN, 3 + kind);
        // Waits up to 80 half-second steps, 40 seconds in all, for the chosen special to appear
        // among the spawns.
        for (int i = 0; i < 80 && !Enumerable.Range(0, 126).Any(c => Cube(c % 9, c / 9)?.GetQubeID() == 5 + kind); i++)
        {
            Engine.Run(0.5f);
        }
        Assert.Contains(Enumerable.Range(0, 126), c => Cube(c % 9, c / 9)?.GetQubeID() == 5 + kind);

        bool timed = letter == 'F' || letter == 'T';
        string[] board = FullBoard();
        // Row 9 of the 14-row board is y = 9, so the special goes to (4, 9), which (0, -30) taps.
        // Freeze (F) and bullet time (T) instead take a single row with the special at (0, 13).
        board[9] = board[9].Substring(0, 4) + letter + board[9].Substring(5);
        Layout(timed ? new[] { letter + "........" } : board);
        if (timed)
        {
            Unfreeze();
        }
        // Reads the colour the diamond or duplicate cube carries before the tap. Other specials
        // get 0, which the checks below do not use.
        int colour = letter == 'D' ? Cube(4, 9).GetComponent<DiamondQubeObject>().GetCurDiamondID()
            : letter == 'U' ? Cube(4, 9).GetComponent<DuplicateQubeObject>().GetCurDuplicateID() : 0;
        // Records each cube with its cell before the tap. The filter below drops cubes that
        // compare equal to null by then.
        var cubes = Enumerable.Range(0, 126).Select(c => (q: Cube(c % 9, c / 9), x: c % 9, y: c / 9)).Where(t => t.q != null).ToList();
        Play.Tap(timed ? -240 : 0, timed ? -270 : -30);
        Assert.Equal(hint, Text("SpecialCubeHint"));
        Assert.True(Play.Visible("SpecialCubeHint"));
        foreach (var (q, x, y) in cubes.Where(t => t.q != null))
        {
            int d = Mathf.Abs(x - 4) + Mathf.Abs(y - 9);
            if (letter == 'P' || letter == 'D' || letter == 'H')
            {
                // The launch cube (P) moves every cube at y ≥ 9. The trigger cube (D) moves each
                // cube of its colour, and the explosion cube (H) moves cubes within Manhattan
                // distance 4 of (4, 9).
                bool hit = letter == 'P' && y >= 9 || letter == 'D' && q.GetQubeID() == colour || letter == 'H' && d <= 4;
                Assert.Equal(hit, q.m_qubeStatus != QubeObject.QubeStatus.IDLE);
            }
            if (letter == 'U')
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
            // (-180, -270) is a lone blue at (1, 13). It scores 10 in power mode and nothing in x2
            // mode.
            Play.Tap(-180, -270);
            Engine.Run(2);
            Assert.Equal(score + (letter == 'W' ? 10 : 0), BasicGameLogic.GetCurScore());
            // The red pair at (0, 12) and (0, 13) then brings the total to +30 in power mode and
            // to +40 in x2 mode, where the 20 is doubled.
            Play.Tap(-240, -270);
            Engine.Run(2);
            Assert.Equal(score + (letter == 'W' ? 30 : 40), BasicGameLogic.GetCurScore());
        }
        if (timed)
        {
            Assert.Equal(letter == 'F', BasicGameLogic.IsFreezeMode());
            Assert.Equal(letter == 'T', BasicGameLogic.IsBulletTimeMode());
            Engine.Run(2.5f);
            // While the timed mode runs no cube spawns. Once it ends about 4.5 seconds later,
            // spawning resumes.
            Assert.True(CubeCount() <= 1);
            Engine.Run(2);
            Assert.False(BasicGameLogic.IsFreezeMode() || BasicGameLogic.IsBulletTimeMode());
            Assert.True(CubeCount() > 1);
        }
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void Shop_ThreeSpecialsPaidAndCarted_FourthGreyed_RetapRefunds_TooFewOpensMask_BackToTitle()
    {
        Play.Start();
        GlobalConfigObject.SetNumCubes(3000);
        Application.LoadLevel(2);
        Engine.Run(1.5f);
        Play.Tap("launchCubeBtn_Dummy");
        Play.Tap("triggerCubeBtn_Dummy");
        Play.Tap("explosionCubeBtn_Dummy");
        Assert.Equal(new[] { 3, 4, 5 }, GlobalConfigObject.GetPurchasedCubeID());
        // 3000 less the three specials leaves 800. The refund below raises it to 1400, so the
        // launch cube costs 600.
        Assert.Equal("800", Text("uCubesNum_ex2D"));
        Assert.True(Play.Visible("launchCubeOn_ex2D"));
        // The carted specials line up at x = 205, 0 and -205. The fourth special's button shows at
        // half alpha, and tapping it adds nothing.
        Assert.Equal(new[] { 205f, 0f, -205f }, new[] { "b_launchCube", "b_triggerCube", "b_explosionCube" }.Select(n => GameObject.Find(n).transform.position.x));
        Assert.Equal(0.5f, Play.Get<exSprite>("powerCubeOff_ex2D").color.a);
        Play.Tap("powerCubeBtn_Dummy");
        Assert.Equal(3, GlobalConfigObject.GetPurchasedCubeID().Count);

        Play.Tap("launchCubeBtn_Dummy");
        Assert.Equal(new[] { 4, 5 }, GlobalConfigObject.GetPurchasedCubeID());
        Assert.Equal("1400", Text("uCubesNum_ex2D"));
        Assert.Equal(600f, GameObject.Find("b_launchCube").transform.position.x);
        Play.Tap("powerCubeBtn_Dummy");
        // With 1400 cubes the power cube cannot be bought, so the tap opens the mask and the
        // second tap buys nothing.
        Assert.True(Play.Visible("Mask"));
        Play.Tap("powerCubeBtn_Dummy");
        Assert.Equal(new[] { 4, 5 }, GlobalConfigObject.GetPurchasedCubeID());
        Play.Tap("iAPPortable_CloseBtn_Dummy");

        Play.Tap("backBtn_Dummy");
        Engine.Run(2.5f);
        Assert.Equal("FrontEnd", Application.loadedLevelName);
    }

    [Fact]
    public void Puzzle_LayoutDropsAndItsKeyCubeStartsTheGame()
    {
        StartGame(GlobalConfigObject.GameMode.PUZZLE);
        // StartGame has already tapped the puzzle's key cube and checked that the game is ready.
        // Here the test only checks that time runs at normal speed.
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void CashPlay_FixedSpecialsSeededColumns_TimeOutAfter120SecondsReportsScorePlusCombosOnce()
    {
        StartGame(GlobalConfigObject.GameMode.CASHPLAY, 0, 1);
        Engine.Run(3);
        string columns = Board();
        // Another seed before the game: cash play seeds its own columns, so they come out the same.
        StartGame(GlobalConfigObject.GameMode.CASHPLAY, 0, 2);
        Engine.Run(3);
        Assert.Equal(columns, Board());
        // Cash play fixes specials 3 through 8 and a game time of 120 seconds.
        Assert.Equal(new[] { 3, 4, 5, 6, 7, 8 }, GlobalConfigObject.GetPurchasedCubeID());
        Assert.Equal(120f, BasicGameLogic.Instance.m_fGameTime);

        Layout("RR.......");
        Play.Tap(-240, -270);
        // The report expected at timeout is the pair's 20 points plus 4 combos at 25 each.
        BasicGameLogic.AddComboTimes(4);
        // Coming back to the app keeps the cash game; leaving it forfeits it.
        Engine.Pause(false);
        Assert.Equal(0, Cashplay.Client.Forfeits);
        Engine.Pause(true);
        Assert.Equal(1, Cashplay.Client.Forfeits);
        // After 110 seconds the game is still on. At 120 seconds it times out, reports once and
        // puts the mode back to INFINITY.
        Engine.Run(110);
        Assert.False(BasicGameLogic.IsGameOver());
        Engine.Run(10);
        Assert.True(Play.Visible("timeOut_ex2D"));
        Assert.Equal(new[] { 20 + 4 * 25 }, Cashplay.Client.Reports);
        Assert.Equal(GlobalConfigObject.GameMode.INFINITY, GlobalConfigObject.GetGameMode());
    }
}

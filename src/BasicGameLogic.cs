/*
 * Runs a Unity falling-cube game on a 9-column by 14-row grid. Cubes are kept in a static table,
 * added from the top by a timed producer and removed when the player taps matching or special
 * cubes. Awake and Start read the mode from GlobalConfigObject and set the colour count, the
 * special-cube spacing, the music and the timers. In every mode the fixed opening layout from
 * PuzzleInfo is dropped first; tapping its key cube starts the countdown object, and scoring and
 * production proper begin when SetGameReady is called. Each frame, Update ticks the timed power
 * modes, produces a cube, lets ArrangeQubeTable drop cubes into gaps recorded by SetQubeTableGap,
 * and runs the round clock, input and timer bar. Most game state is static, so other objects read
 * and change it through the static methods, and Start resets most of it for each game.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public partial class BasicGameLogic : MonoBehaviour {
    /// <summary>
    /// InputUpdate turns the pointer position into a ray with this camera, so only cubes whose
    /// colliders its rays reach can be tapped.
    /// </summary>
    public Camera mainCamera;
    public Camera uiCamera;

    /// <summary>
    /// Set in Start from the component on this object, so it is this instance, and it stays null
    /// until the first Start has run.
    /// </summary>
    public static BasicGameLogic Instance;
    public AudioClip oneMinModeBGM;
    public AudioClip infinityModeBGM;
    public AudioClip cubewarModeBGM;

    /// <summary>
    /// Start sets this for each mode, and SetGameReady and Update replay it after a rocket-high
    /// pause. The PUZZLE branch doesn't set it, so in that mode it keeps whatever an earlier game
    /// left.
    /// </summary>
    static private AudioClip sBGMClip;

    public AudioClip specialQubeShowSFX;
    public AudioClip specialQubeTriggerSFX;

    public AudioClip SFX_Explosion;
    public AudioClip SFX_Trigger;
    public AudioClip SFX_Duplicate;
    public AudioClip SFX_Launch;
    public AudioClip SFX_Freeze;
    public AudioClip SFX_BulletTime;
    public AudioClip SFX_MegaLaunch;
    public AudioClip SFX_DoubleScore;

    // Initial setting
    public static int NUM_OF_COL = 9; //0 ~ 8	
    /// <summary>
    /// Row 0 is the top of the board: g_yPos falls by QUBE_SIZE per row and cubes stack upward from
    /// row 13. The static arrays below are sized from these counts when the class loads, so
    /// changing the counts at run time would not resize them.
    /// </summary>
    public static int NUM_OF_ROW = 14;
    /// <summary>
    /// HALF_QUBE_SIZE has to stay half of this pitch, because the blackhole handler uses it as a
    /// half-cell tolerance against the row centres.
    /// </summary>
    public static float QUBE_SIZE = 60.0f;
    public static float HALF_QUBE_SIZE = 30.0f;

    /// <summary>
    /// Normal colours are drawn from 0 up to this count minus one. TabedQube and TabedDuplicateQube
    /// treat any ID below it as a normal cube. Start sets it for each mode, and IncreaseGameScore
    /// raises it in infinity mode.
    /// </summary>
    public static int TYPES_OF_NORMAL_QUBE = 4;	// 0 : Red,1 : Blue, 2 : Yellow, 3 : Green
    public static bool RANDOM_COLOR = false;
    public static int[] NORMAL_QUBE_COLOR_INDEX = { 0, 1, 2, 3 }; // 0 : Red,1 : Blue, 2 : Yellow, 3 : Green
    
    /// <summary>
    /// Special IDs start at 5, above every value TYPES_OF_NORMAL_QUBE takes here (2 to 4), so the
    /// ID test in TabedQube sends them to the special branch. Both producers' switches map cases 0
    /// to 7 onto these IDs in order.
    /// </summary>
    public static int PYRAMID_QUBE_IDX = 5;
    public static int DIAMOND_QUBE_IDX = 6;
    public static int BLACKHOLE_QUBE_IDX = 7;
    public static int POWER_QUBE_IDX = 8;
    public static int DUPLICATE_QUBE_IDX = 9;
    public static int X2_QUBE_IDX = 10;
    public static int FREEZE_QUBE_IDX = 11;
    public static int BULLETTIME_QUBE_IDX = 12;

    /// <summary>
    /// Base seconds between spawns before ProduceQube applies speed-up, bullet time and its
    /// minimum. Infinity mode computes its own base there instead.
    /// </summary>
    public static float QubeProducePeriod = 0.3f;

    /// <summary>
    /// Length of a timed round in seconds. Update ends the round once m_currentGameTime reaches it.
    /// CASHPLAY sets 120, and the other modes keep the inspector value.
    /// </summary>
    public float m_fGameTime = 0.0f;

    #region Special Prefab define
    [SerializeField]
    public GameObject QubePrefab;
    [SerializeField]
    public GameObject PyramidQubePerfab;
    [SerializeField]
    public GameObject DiamondQubePerfab;
    [SerializeField]
    public GameObject BlackholeQubePerfab;
    [SerializeField]
    public GameObject PowerQubePerfab;
    [SerializeField]
    public GameObject DuplicateQubePerfab;
    [SerializeField]
    public GameObject BulletTimeQubePerfab;
    [SerializeField]
    public GameObject FreezeQubePerfab;
    [SerializeField]
    public GameObject X2QubePerfab;
    #endregion

    #region qube drop speed
    /// <summary>
    /// The cubes gained so far, capped at 1800, divided by speedPerCubes. With 1000 it tops out at
    /// 1.8, and with 2000 at 0.9.
    /// </summary>
    public static float curDropSpeed = 0.0f;
    public static int speedPerCubes = 1000;
    #endregion

    public int infiniteLevelGapBase = 10;
    /// <summary>
    /// Energy needed per wave level to fill the infinity bar. TimerBarUpdate divides
    /// rocketHighEnergy by this value times rocketHighLevel, so wave 1 needs just over 100 cubes
    /// and wave 3 just over 300.
    /// </summary>
    public static float infiniteLevelGap = 100.0f;
    public static int rocketHighLevel = 1;
    /// <summary>
    /// Points scored since the last rocket high ended. It shortens the infinity spawn period, and
    /// EndRocketHigh zeroes it.
    /// </summary>
    private static int accumulateScoreSinceRocketHigh = 0;

    /// <summary>
    /// Length of a rocket high in seconds. TimerBarUpdate drains the bar over this span and then
    /// calls EndRocketHigh.
    /// </summary>
    public float rocketHighTime = 10.0f;
    public float rocketHighTimePass = 0.0f;
    /// <summary>
    /// Base of the rocket-high score multiplier. Start sets it to 1.5, so during wave n bonus
    /// points are weighted by 1.5 + (n − 1) × 0.5.
    /// </summary>
    public static float rocketTimeScore = 1.0f;

    /// <summary>
    /// Cubes gained outside a rocket high since the last one started. InitRocketHigh zeroes it.
    /// </summary>
    public static int rocketHighEnergy = 0;
    public static bool inRocketHigh = false;
    public static int rocketHighScore = 0;


    public int scoreGainedInRocketHigh = 0;

    [SerializeField]
    public RocketHighHint rocketHighFont;

    /// <summary>
    /// Pause in seconds after a rocket high, with production stopped, before Update restarts the
    /// music and production.
    /// </summary>
    public float rocketHighEndPeriod = 2.0f;
    public float periodTimePass = 0.0f;

    /// <summary>
    /// Divisor applied to the spawn period while speed-up is on. Start copies it into
    /// s_SpeedUpValue for the static getter.
    /// </summary>
    public float m_fSpeedUpValue = 5.0f;
    private static float s_SpeedUpValue = 0.0f;

    /// <summary>
    /// State of one timed power-up. ModeTimeSum holds the total seconds granted and ModeDuration
    /// the seconds used, so each extra trigger adds ModeTime to the sum and lengthens the run.
    /// Update switches the mode off and zeroes both values once the duration reaches the sum.
    /// </summary>
    [System.Serializable] public class ModeInfo
    {
        public string Name = "ModeName";
        public float ModeTime = 5.0f;
        public bool isModeOn = false;
        public float ModeTimeSum = 0;
        public float ModeDuration = 0;

        /// <summary>
        /// Resets the name, length and clocks but leaves isModeOn untouched; a new object starts
        /// with it false.
        /// </summary>
        public void Init(string name,float modeTime)
        {
            this.Name = name;
            this.ModeTime = modeTime;
            this.ModeTimeSum = 0;
            this.ModeDuration = 0;
        }
    }

    /// <summary>
    /// TabedPowerQube creates this effect when it is missing, just before power mode is switched
    /// on, and Update destroys it when power mode runs out.
    /// </summary>
    public GameObject m_powScreenEffect = null;
    public ParticleSystem BGFX;
    /// <summary>
    /// Number of spawn ticks between special cubes. ProduceQube counts ticks in m_loadingCubes and
    /// makes the next cube special once the count reaches this value. Start lowers it as more
    /// special cubes are purchased; for example, infinity uses 400, then 200, 150 or 100 for one to
    /// three purchases.
    /// </summary>
    public int m_SpecialQubeLoading = 200;

    /// <summary>
    /// Indexed by (int)ModeType. InitModes adds the entries as power, freeze, bullet time, double
    /// score, so every lookup depends on that order matching the enum.
    /// </summary>
    public static List<ModeInfo> ModesInfo = new List<ModeInfo>();

    /// <summary>
    /// Running combo total, raised through AddComboTimes. It is shown with the score, saved with
    /// the continue status and counts 25 points each in the cash-play report.
    /// </summary>
    public static int ComboTimes = 0;

    /// <summary>
    /// Gates ProduceQube in Update. EndRocketHigh and the end of the opening layout clear it.
    /// Update sets it again once rocketHighEndPeriod has passed with scoring enabled, and
    /// SetGameReady sets it directly.
    /// </summary>
    public static bool canProduce = true;

    /// <summary>
    /// Centre x of each column and centre y of each row, filled in Start from UP_LEFT_QUBE_X and
    /// UP_LEFT_QUBE_Y in steps of QUBE_SIZE. Columns run from −240 to 240 and rows from 510 down to
    /// −270.
    /// </summary>
    private static float[] g_xPos = new float[NUM_OF_COL];
    private static float[] g_yPos = new float[NUM_OF_ROW];
    /// <summary>
    /// Board occupancy indexed [column, row]. A cube is entered at its final row as soon as it
    /// spawns, before it has fallen there, so an occupied cell can hold a cube that is still in
    /// flight.
    /// </summary>
    private static QubeObject[,] g_QubeTable = new QubeObject[NUM_OF_COL, NUM_OF_ROW];
    /// <summary>
    /// For each column, the lowest emptied row still waiting to be refilled, where 0 means nothing
    /// is pending. SetQubeTableGap only raises it, and ArrangeQubeTable walks it upward one cube
    /// per frame.
    /// </summary>
    private static int[] g_yGap = new int[NUM_OF_COL];

    /// <summary>
    /// False during the opening layout. IncreaseGameScore and IncreaseGameGubes do nothing until
    /// SetGameReady sets it, and until then TabedQube accepts only key cubes.
    /// </summary>
    public static bool canIncreaseScore = false;

    delegate void InvokedFunction();
    
    IEnumerator WaitAndInvoke(float secondsToWait, InvokedFunction func)
    {
        yield return new WaitForSeconds(secondsToWait);
        func();
    }

    /// <summary>
    /// Runs before Start, so the GUI objects found here are ready for the mode setup.
    /// GameObject.Find returns null for a name it can't find, and the renderer calls below would
    /// then throw, so each of these names has to exist in the scene.
    /// </summary>
    private void Awake()
    {
        for (int i = 0; i < NUM_OF_COL; ++i)
        {
            for (int j = 0; j < NUM_OF_ROW; ++j)
            {
                g_QubeTable[i, j] = null;
            }
        }

        startGameCountDown = 0.5f;
        m_scoreLinePlane = GameObject.Find("scoreLinePlane");
        m_comboGUI = GameObject.Find("combo_ex2D");
        m_scoreGUI = GameObject.Find("score_ex2D");
        m_cubesGainGUI = GameObject.Find("cubes_ex2D");
        m_timerBarGUI = GameObject.Find("timerBar_ex2D");
        m_timerLayoutGUI = GameObject.Find("timerLayout_ex2D");
        m_msgMaskGUI = GameObject.Find("messageMask_ex2D");
        m_msgMaskGUI.renderer.enabled = false;
        m_gameoverGUI = GameObject.Find("gameOver_ex2D");
        m_gameoverGUI.renderer.enabled = false;
        m_timeoutGUI = GameObject.Find("timeOut_ex2D");
        m_timeoutGUI.renderer.enabled = false;
        m_pauseMsgGUI = GameObject.Find("pause_ex2D");
        m_pauseMsgGUI.renderer.enabled = false;

        m_continueBtnGUI = GameObject.Find("continueBtn_Dummy");
        m_restartBtnGUI = GameObject.Find("restartBtn_Dummy");
        m_quitBtnGUI = GameObject.Find("quitBtn_Dummy");
        m_scoreBtnGUI = GameObject.Find("scoreBtn_Dummy");
        m_resumeBtnGUI = GameObject.Find("resumeBtn_Dummy");
        m_shareBtnGUI = GameObject.Find("shareBtn_Dummy");
        m_speedupBtnGUI = GameObject.Find("speedUpBtn_Dummy");

        //When user open app. first time.Avoid Cubes Launching unexpectedly.
        Time.timeScale = 0.0f;
        ModesInfo.Clear();
        InitModes();

        // The game starts with freeze on for 5 seconds, which holds back both producers. The
        // INFINITY and CASHPLAY branches of Start call InitModes again and drop it. The other
        // modes keep it until Update has counted 5 seconds of scaled time.
        ModesInfo[(int)ModeType.FREEZE].ModeTimeSum += 5.0f;
        ModesInfo[(int)ModeType.FREEZE].isModeOn = true;
    }

    // Use this for initialization
    void Start()
    {
        Instance = this.gameObject.GetComponent<BasicGameLogic>();

        //Calc each column position
        float upLeftQubeXPos = UP_LEFT_QUBE_X; //center of first qube

        // For example, column 3 is at −240 + 3 × 60 = −60 and row 13 is at 510 − 13 × 60 = −270.
        g_xPos[0] = upLeftQubeXPos;

        for (int i = 1; i < NUM_OF_COL; ++i)
        {
            g_xPos[i] = g_xPos[i - 1] + QUBE_SIZE;
        }

        //Calc each row position
        float upLeftQubeYPos = UP_LEFT_QUBE_Y; //center of first qube

        g_yPos[0] = upLeftQubeYPos;
        for (int i = 1; i < NUM_OF_ROW; ++i)
        {
            g_yPos[i] = g_yPos[i - 1] - QUBE_SIZE;
        }

        for (int i = 0; i < NUM_OF_COL; ++i)
        {
            g_yGap[i] = 0;
        }
        // Static fields keep their values across scene loads, so the state a previous game left is
        // cleared here before the mode branches run.
        m_GameScore = 0;
        m_GameCubes = 0;

        rocketHighEnergy = 0;
        inRocketHigh = false;
        canProduce = true;
        rocketHighTimePass = 0;
        rocketTimeScore = 1.5f;
        rocketHighScore = 0;
        rocketHighLevel = 1;
        accumulateScoreSinceRocketHigh = 0;
        speedPerCubes = 1000;
        curDropSpeed = 0;

        ComboTimes = 0;
        canIncreaseScore = false;
        m_bGameOver = false;
        m_bSpeedUp = false;
        m_bGamePaused = false;
        m_bGameReady = false;
        m_bInfinityMode = false;
        m_bOneMinMode = false;
        m_bCubeWarMode = false;
        m_bPuzzleMode = false;
        m_bCashPlayMode = false;

        // Each mode branch sets the music, colour count and special-cube spacing. The spacing
        // shrinks with the number of purchased special cubes, and four or more purchases keep the
        // value for no purchase.
        if (GlobalConfigObject.GetGameMode() == GlobalConfigObject.GameMode.INFINITY)
        {
            InitModes();
            m_bInfinityMode = true;
            sBGMClip = infinityModeBGM;
            m_timerBarGUI.renderer.enabled = true;
            m_timerLayoutGUI.renderer.enabled = true;

            QubeProducePeriod = 0.5f;
            m_speedupBtnGUI.GetComponent<SpeedUpBtn>().Enable();
            m_currentGameTime = 0;
            
            // A stored continue with a positive score is restored and then cleared, so it is used
            // once. canIncreaseScore is set only around the IncreaseGameScore(0) call, which
            // refreshes the score and combo text without adding points, and is cleared again until
            // SetGameReady.
            if (GlobalConfigObject.GetInfinityContinueStatusScore() > 0)
            {
                canIncreaseScore = true;

                rocketHighLevel = GlobalConfigObject.GetInfinityContinueStatusWave();
                m_GameScore = GlobalConfigObject.GetInfinityContinueStatusScore();
                m_GameCubes = GlobalConfigObject.GetInfinityContinueStatusCubes();
                ComboTimes = GlobalConfigObject.GetInfinityContinueStatusCombo();

                GlobalConfigObject.ClearInfinityContinueStatus();

                IncreaseGameScore(0);
                m_cubesGainGUI.GetComponent<exSpriteFont>().text = m_GameCubes.ToString();

                canIncreaseScore = false;
            }

            // In infinity mode the bar shows wave energy, so it starts empty.
            Vector2 scale = new Vector2(0.0f, TIMER_BAR_Y_SCALE);
            m_timerBarGUI.GetComponent<exSprite>().scale = scale;

            //Show Rocket High Wave Hint
            ShowWave();

            
            m_SpecialQubeLoading = 400;

            if (GlobalConfigObject.GetPurchasedCubeID().Count == 1)
            {
                m_SpecialQubeLoading = 200;
            }
            else if (GlobalConfigObject.GetPurchasedCubeID().Count == 2)
            {
                m_SpecialQubeLoading = 150;
            }
            else if (GlobalConfigObject.GetPurchasedCubeID().Count == 3)
            {
                m_SpecialQubeLoading = 100;
            }


            // This runs after any restore above, so infinity starts with two colours.
            // IncreaseGameScore moves to three colours at 3000 points and four at 18000.
            TYPES_OF_NORMAL_QUBE = 2;
            RANDOM_COLOR = true;
        }
        else if (GlobalConfigObject.GetGameMode() == GlobalConfigObject.GameMode.ONEMIN)
        {
            m_bOneMinMode = true;
            sBGMClip = oneMinModeBGM;

            m_speedupBtnGUI.GetComponent<SpeedUpBtn>().Enable();
            // The timed modes use three colours and a spacing of 100, or 70, 50 or 30 with one to
            // three purchases.
            TYPES_OF_NORMAL_QUBE = 3;
            m_SpecialQubeLoading = 100;

            if (GlobalConfigObject.GetPurchasedCubeID().Count == 1)
            {
                m_SpecialQubeLoading = 70;
            }
            else if (GlobalConfigObject.GetPurchasedCubeID().Count == 2)
            {
                m_SpecialQubeLoading = 50;
            }
            else if (GlobalConfigObject.GetPurchasedCubeID().Count == 3)
            {
                m_SpecialQubeLoading = 30;
            }

            if (GlobalConfigObject.GetSysAcc().Contains("facebook"))
            {
            }

            // Starting this mode discards any stored infinity continue status.
            if (GlobalConfigObject.GetInfinityContinueStatusScore() > 0)
            {
                GlobalConfigObject.ClearInfinityContinueStatus();
            }

        }
        else if (GlobalConfigObject.GetGameMode() == GlobalConfigObject.GameMode.CUBEWAR)
        {
            m_bCubeWarMode = true;
            sBGMClip = cubewarModeBGM;

            m_speedupBtnGUI.GetComponent<SpeedUpBtn>().Enable();
            TYPES_OF_NORMAL_QUBE = 3;
            m_SpecialQubeLoading = 100;

            if (GlobalConfigObject.GetPurchasedCubeID().Count == 1)
            {
                m_SpecialQubeLoading = 70;
            }
            else if (GlobalConfigObject.GetPurchasedCubeID().Count == 2)
            {
                m_SpecialQubeLoading = 50;
            }
            else if (GlobalConfigObject.GetPurchasedCubeID().Count == 3)
            {
                m_SpecialQubeLoading = 30;
            }

            if (GlobalConfigObject.GetInfinityContinueStatusScore() > 0)
            {
                GlobalConfigObject.ClearInfinityContinueStatus();
            }

        }
        else if (GlobalConfigObject.GetGameMode() == GlobalConfigObject.GameMode.CASHPLAY)
        {
            InitModes();

            GlobalConfigObject.SetPurchasedCubeID(-1);

            GlobalConfigObject.SetPurchasedCubeID(3);
            GlobalConfigObject.SetPurchasedCubeID(4);
            GlobalConfigObject.SetPurchasedCubeID(5);

            GlobalConfigObject.SetPurchasedCubeID(6);
            GlobalConfigObject.SetPurchasedCubeID(7);
            GlobalConfigObject.SetPurchasedCubeID(8);

            // Seeding with 0 just before the 1000 draws makes the drop sequence the same in every
            // cash game. ProduceQube takes the head of both lists on each spawn tick instead of
            // drawing its own column and colour.
            UnityEngine.Random.seed = 0;

            sBGMClip = cubewarModeBGM;
            m_bCashPlayMode = true;


            TYPES_OF_NORMAL_QUBE = 3;
            m_SpecialQubeLoading = 70;


            m_fGameTime = 120;

            // TYPES_OF_NORMAL_QUBE is already 3 here, so the stored colours are 0 to 2 and the
            // columns 0 to 8.
            for (int i = 1; i <= 1000; i++)
            {
                CashplayPosX.Add(UnityEngine.Random.Range(0, BasicGameLogic.NUM_OF_COL));
                CashplayCube.Add(UnityEngine.Random.Range(0, BasicGameLogic.TYPES_OF_NORMAL_QUBE));
            }

            if (AdmobAd.Instance().IsAdEnabled())
            {
                AdmobAd.Instance().DisableAd();
            }

        }
        else if (GlobalConfigObject.GetGameMode() == GlobalConfigObject.GameMode.PUZZLE)
        {
            // Puzzle mode hides the timer bar and doesn't call InitModes, so Awake's five-second
            // freeze stays on. PrepareCubeForPuzzle only writes a fixed list to the log.
            m_bPuzzleMode = true;
            TYPES_OF_NORMAL_QUBE = 2;
            m_timerBarGUI.GetComponent<exSprite>().enabled = false;
            PrepareCubeForPuzzle();
        }

        // The round clock and spawn counter restart here for every mode, after the infinity
        // branch's own reset of the clock.
        m_currentGameTime = 0;

        s_SpeedUpValue = m_fSpeedUpValue;
        m_loadingCubes = 0;

        // Only the continue content is hidden here: hideContinueContent would also show the
        // game-over menu, which counts a great score for a continued score above 1000.
        m_ContinueContent.SetActive(false);
        BasicGameLogic.HideGameOverMenu();
        // Every menu button starts disabled; the pause and game-over menus enable the ones each
        // mode uses.
        m_continueBtnGUI.GetComponent<continueBtn>().Disable();
        m_restartBtnGUI.GetComponent<RestartBtn>().Disable();
        m_quitBtnGUI.GetComponent<QuitBtn>().Disable();
        m_scoreBtnGUI.GetComponent<ScoreBtn>().Disable();
        m_resumeBtnGUI.GetComponent<ResumeBtn>().Disable();
    }

    /// <summary>
    /// Calls DestroyQube on every occupied cell. EndRocketHigh uses it to clear the board when a
    /// rocket high ends.
    /// </summary>
    public static void AllQubeBreak()
    {
        for (int i = 0; i < NUM_OF_COL; ++i)
        {
            for (int j = 0; j < NUM_OF_ROW; ++j)
            {
                QubeObject o = GetQubeByIndex(i, j);
                if (o)
                {
                    o.DestroyQube();
                }
            }
        }
    }

    /// <summary>
    /// Gives every cube in the table its cooldown material. AllQubeRollBack undoes this with each
    /// cube's own material from GetOrigMat.
    /// </summary>
    public static void AllQubeGrey()
    {
        for (int i = NUM_OF_COL - 1; i >= 0; i--)
        {
            for (int j = NUM_OF_ROW - 1; j >= 0; j--)
            {
                QubeObject o = g_QubeTable[i, j];
                if (o)
                {
                    o.renderer.material = o.g_cdQubeMat;
                }
            }
        }
    }

    public static void AllQubeRollBack()
    {
        for (int i = NUM_OF_COL - 1; i >= 0; i--)
        {
            for (int j = NUM_OF_ROW - 1; j >= 0; j--)
            {
                QubeObject o = g_QubeTable[i, j];
                if (o)
                {
                    o.renderer.material = o.GetOrigMat();
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds the four timed modes with every clock at zero and every mode off, so any running
    /// mode is dropped. The order of adding sets the index each ModeType value reads.
    /// </summary>
    void InitModes()
    {
        ModesInfo.Clear();

        ModeInfo mode1 = new ModeInfo();
        mode1.Init("Power", 3.0f);
        mode1.isModeOn = false;
        ModesInfo.Add(mode1);

        ModeInfo mode2 = new ModeInfo();
        mode2.Init("Freeze", 3.0f);
        ModesInfo.Add(mode2);

        ModeInfo mode3 = new ModeInfo();
        mode3.Init("Bullet Time", 3.0f);
        ModesInfo.Add(mode3);

        ModeInfo mode4 = new ModeInfo();
        // Double score lasts 5 seconds per trigger, and the other three modes 3 seconds.
        mode4.Init("Doubble Time", 5.0f);
        ModesInfo.Add(mode4);
    }

    // Update is called once per frame
    void Update()
    {
        // Each frame runs in this order: tick the timed modes, produce and settle cubes, run the
        // round clock, then either the game-over handling or the opening layout, input and timer
        // bar. All timed work uses scaled deltaTime, so it stops while timeScale is 0.
        if (!m_bGameOver)
        {
            for (int i = 0; i < ModesInfo.Count; ++i)
            {
                if (ModesInfo[i].isModeOn)
                {
                    // While paused, no mode time is used up, and the power sound is paused rather
                    // than stopped so it resumes where it left off.
                    if (!m_bGamePaused)
                    {
                        if (i == (int)ModeType.POWER)
                        {
                            if (!(m_powScreenEffect.audio.isPlaying))
                                m_powScreenEffect.audio.Play();
                        }

                        // For example, one power trigger with ModeTime 3 gives a sum of 3. A
                        // second trigger 2 seconds in raises the sum to 6, so the mode ends after
                        // 6 seconds of duration, 4 seconds after the second tap.
                        ModesInfo[i].ModeDuration += Time.deltaTime;
                        if (ModesInfo[i].ModeDuration >= ModesInfo[i].ModeTimeSum)
                        {
                            ModesInfo[i].ModeDuration = 0;
                            ModesInfo[i].ModeTimeSum = 0;
                            ModesInfo[i].isModeOn = false;

                            // A destroyed Unity object compares equal to null, so TabedPowerQube
                            // creates a fresh effect on the next trigger.
                            if (i == (int)ModeType.POWER)
                                Destroy(m_powScreenEffect);
                        }
                    }
                    else
                    {
                        if (i == (int)ModeType.POWER)
                        {
                            if (m_powScreenEffect.audio.isPlaying)
                                m_powScreenEffect.audio.Pause();
                        }
                    }
                }
            }


            // ArrangeQubeTable runs on every producing frame, so emptied cells refill one cube per
            // column per frame.
            if (canProduce)
            {
                ProduceQube();
                ArrangeQubeTable();
                periodTimePass = 0.0f;
            }
            else
            {
                // Production stops after a rocket high and after the opening layout. It resumes
                // only when scoring is enabled and rocketHighEndPeriod seconds have passed; before
                // SetGameReady this timer just keeps counting.
                periodTimePass += Time.deltaTime;
                
                if (periodTimePass >= rocketHighEndPeriod && canIncreaseScore)
                {
                    SoundSystem.PlayBGM(sBGMClip, true);
                    canProduce = true;
                    periodTimePass = 0.0f;  
                }

                // Once the opening layout is finished, cubes still settle into gaps while
                // production is stopped.
                if (endPuzzleProducing)
                {
                    ArrangeQubeTable();
                }
            }

            //Cube War timer update
            if (m_bGameReady && !m_bInfinityMode && !m_bPuzzleMode)
            {
                if (!ModesInfo[(int)ModeType.BULLETTIME].isModeOn)
                {
                    m_currentGameTime += Time.deltaTime;
                }
                else
                {
                    // Bullet time slows the round clock to a fifth, matching the fivefold spawn
                    // period in ProduceQube.
                    m_currentGameTime += Time.deltaTime * 0.2f;
                }


                // In cube war, the last 20 seconds force speed-up on and lock its button; a
                // 120-second round switches at 100 seconds.
                if (m_bCubeWarMode && (m_fGameTime - m_currentGameTime <= 20))
                {
                    m_bSpeedUp = true;
                    m_speedupBtnGUI.GetComponent<SpeedUpBtn>().Disable();
                }

                // The clock is clamped to the round length before the bar is emptied. The
                // game-over component is marked as a timeout before it is enabled.
                if (m_currentGameTime >= m_fGameTime)
                {
                    m_currentGameTime = m_fGameTime;

                    Vector2 scale = new Vector2(0.0f, TIMER_BAR_Y_SCALE);
                    m_timerBarGUI.GetComponent<exSprite>().scale = scale;
                    m_bGameOver = true;

                    SoundSystem.StopBGM();
                    this.gameObject.GetComponent<GameOverBehaviour>().SetTimeOut(true);
                    this.gameObject.GetComponent<GameOverBehaviour>().Enable();
                    UpdateGameData();
                }
            }
        }

        if (m_bGameOver)
        {
            GameOverUpdate();
        }
        else if (!m_bGamePaused)
        {
            if (StartSetPuzzle)
            {
                GameUpdate();
            }
            else
            {
                // Time.fixedDeltaTime is the fixed-step setting and doesn't scale with timeScale,
                // so this countdown runs while time is stopped at 0. At a 0.02 step, the 0.5
                // seconds take 25 frames. InitEnded can end it early.
                startGameCountDown -= Time.fixedDeltaTime;
                if (startGameCountDown <= 0)
                {
                    StartSetPuzzle = true;
                }
            }
        }
    }

    /// <summary>
    /// Records the end of a game: the score, combo, wave, cubes used and play count, then raises
    /// the best score if it was beaten. The old best is read before any write, so the comparison is
    /// against the previous record.
    /// </summary>
    public void UpdateGameData()
    {
        //Save Score Data
        GlobalConfigObject.SetCurScore(m_GameScore);
        int highestScore = GlobalConfigObject.GetBestScore();

        GlobalConfigObject.setCombo(ComboTimes);
        GlobalConfigObject.setWave(BasicGameLogic.rocketHighLevel);
        GlobalConfigObject.AddGameTimes();
        GlobalConfigObject.AddCubeUsed(m_GameCubes);
        GlobalConfigObject.AddUsedSpecialCube();

        if (m_GameScore > highestScore)
        {
            GlobalConfigObject.SetBestScore(m_GameScore);
        }
    }

    /// <summary>
    /// Saves the score only. Unlike UpdateGameData, it also counts a great score above 1000 points.
    /// </summary>
    public static void UpdateGameScore()
    {
        //Save Score Data
        GlobalConfigObject.SetCurScore(m_GameScore);
        int highestScore = GlobalConfigObject.GetBestScore();
        
        if (m_GameScore > highestScore)
        {
            GlobalConfigObject.SetBestScore(m_GameScore);
        }

        if (m_GameScore > 1000)
        {
            //Save number of great score point
            GlobalConfigObject.AddGreatScoreTimes();
            Debug.Log("Added GreatScoreTimes to :" + GlobalConfigObject.GetGreatScoreTimes().ToString());
        }
    }

    /// <summary>
    /// Same as the overload above but without the great-score count; the flag is not read.
    /// </summary>
    public static void UpdateGameScore(bool noAddGreatScoreTime)
    {
        //Save Score Data
        GlobalConfigObject.SetCurScore(m_GameScore);
        int highestScore = GlobalConfigObject.GetBestScore();

        if (m_GameScore > highestScore)
        {
            GlobalConfigObject.SetBestScore(m_GameScore);
        }
    }

    public static int GetCurScore()
    {
        return m_GameScore;
    }

    public static bool IsGameOver()
    {
        return m_bGameOver;
    }


    public static void SetSpeedUp(bool b)
    {
        m_bSpeedUp = b;
    }

    public static bool IsSpeedUp()
    {
        return m_bSpeedUp;
    }

    /// <summary>
    /// The speed-up button is locked while paused and unlocked on resume. timeScale is left to
    /// ShowPauseMenu and HidePauseMenu.
    /// </summary>
    public static void SetPause(bool b)
    {
        if (b == false)
            m_speedupBtnGUI.GetComponent<SpeedUpBtn>().Enable();
        else if (b == true)
            m_speedupBtnGUI.GetComponent<SpeedUpBtn>().Disable();

        m_bGamePaused = b;
    }

    public static bool IsPauseGame()
    {
        return m_bGamePaused;
    }

    /// <summary>
    /// Moves from the opening layout to real play: scoring and production on, normal time speed and
    /// the mode's music.
    /// </summary>
    public static void SetGameReady()
    {
        m_bGameReady = true;
        canIncreaseScore = true;
        canProduce = true;
        Time.timeScale = 1.0f;
        
        SoundSystem.PlayBGM(sBGMClip, true);
    }

    public static bool IsGameReady()
    {
        return m_bGameReady;
    }

    /// <summary>
    /// Runs in two phases. While the opening layout is being produced, it drops columns 0 to 8.
    /// After EndPuzzleProducingPhase, with the column index past 8, it runs the timer bar (once
    /// ready) and tap input. In between, while endPuzzleProducing is still false and the index is
    /// past 8, neither branch runs, so taps are ignored.
    /// </summary>
    void GameUpdate()
    {
        if (!endPuzzleProducing)
        {
            if (m_PuzzleProgress.X <= 8)
                ProduceCubeForPuzzle();
        }
        else if (endPuzzleProducing && m_PuzzleProgress.X > 8)
        {
            if (m_bGameReady)
            {
                TimerBarUpdate();
            }

            InputUpdate();
        }
    }

    /// <summary>
    /// At game over, pauses the power-mode sound if it is playing.
    /// </summary>
    void GameOverUpdate()
    {
        if (ModesInfo[(int)ModeType.POWER].isModeOn)
        {
            if (m_powScreenEffect.audio.isPlaying)
                m_powScreenEffect.audio.Pause();
        }
        if (ModesInfo[(int)ModeType.FREEZE].isModeOn)
        {

        }
        if (ModesInfo[(int)ModeType.BULLETTIME].isModeOn)
        {

        }
        if (ModesInfo[(int)ModeType.DOUBLE_SCORE].isModeOn)
        {

        }
    }

    /// <summary>
    /// Produces at most one cube per call, once g_fTime passes the current period. It picks a
    /// column, finds the first free row from the top, spawns the cube at g_initYPos above the board
    /// and enters it in the table at that row. A full column ends the game, and after
    /// m_SpecialQubeLoading ticks the cube is special. The period used is published in
    /// curProduceSpeed.
    /// </summary>
    void ProduceQube()
    {
        if (GlobalConfigObject.GetGameMode() == GlobalConfigObject.GameMode.PUZZLE)
            return;

        // Freeze returns before g_fTime advances, so frozen time doesn't count toward the next
        // spawn.
        if (ModesInfo[(int)ModeType.FREEZE].isModeOn)
        {
            return;
        }

        float curQubeProducePeriod = QubeProducePeriod;

        //make produce period smaller when more qubes accessed

        if (m_bInfinityMode)
        {

            // The infinity period is 0.5 minus (points since the last rocket high / 3000) × (wave
            // × 0.02). For example, 6000 points at wave 3 gives 0.5 − 2 × 0.06 = 0.38 seconds.
            curQubeProducePeriod = 0.5f;

            float accuScoreLevel = accumulateScoreSinceRocketHigh / 3000.0f;
            curQubeProducePeriod -= accuScoreLevel * (rocketHighLevel * 0.02f);
        }

        if (m_bSpeedUp)
        {
            // Speed-up divides the period: 0.38 / 5 = 0.076, which the floor below lifts to about
            // 0.167.
            curQubeProducePeriod /= m_fSpeedUpValue;
        }

        if (ModesInfo[(int)ModeType.BULLETTIME].isModeOn)
        {
            // Bullet time multiplies after speed-up, so 0.076 becomes 0.38 again when both are on.
            curQubeProducePeriod = curQubeProducePeriod * 5;
        }

        // Outside debug mode the period can't drop below about 0.167 seconds, which allows at most
        // six spawns per second.
        if (!GlobalConfigObject.DebugMode && curQubeProducePeriod <= 0.166667f)
        {
            curQubeProducePeriod = 0.166667f;
        }

        g_fTime += Time.deltaTime;
        if (g_fTime >= curQubeProducePeriod)
        {
            // Counts spawn ticks toward the next special cube. It rises even when this tick later
            // returns during the opening layout.
            m_loadingCubes++;

            int x = UnityEngine.Random.Range(0, NUM_OF_COL);

            // Cash play takes the column from the pre-drawn list instead of the random one.
            if(m_bCashPlayMode)
            {
                x = CashplayPosX[0];
                CashplayPosX.RemoveAt(0);
            }

            // Scans down from row 0 to the first occupied cell. For an empty column y ends at 14,
            // which the decrement turns into the bottom row 13. A y of 0 means row 0 is taken and
            // the column is full.
            int y = 0;
            while (g_QubeTable[x, y] == null)
            {
                ++y;
                if (y >= NUM_OF_ROW)
                {
                    y = NUM_OF_ROW;
                    break;
                }
            }

            if (y == 0)
            { //game over condition
                m_bGameOver = true;
                SoundSystem.StopBGM();

                UpdateGameData();
                this.gameObject.GetComponent<GameOverBehaviour>().Enable();

                return;
            }

            y--;

            //spawn qube
            Vector3 spawnPos = new Vector3(g_xPos[x], g_initYPos, 0);

            GameObject go = null;
            
            int typeOfQube = UnityEngine.Random.Range(0, TYPES_OF_NORMAL_QUBE);

            if (m_bCashPlayMode)
            {
                typeOfQube = CashplayCube[0];
                CashplayCube.RemoveAt(0);
            }

            // Until the opening layout is done, production stops here without resetting g_fTime,
            // and ProduceCubeForPuzzle spends that clock instead.
            if (!endPuzzleProducing)
            {
                return;
            }
            
            if (m_loadingCubes < m_SpecialQubeLoading)
            {
                go = Instantiate(QubePrefab, spawnPos, QubePrefab.transform.rotation) as GameObject;
            }
            else
            {
                int spQubeIdx = 0;

                // The first purchased ID minus 3 picks the case, so ID 3 gives a pyramid and ID 10
                // a bullet-time cube. With no purchases, infinity picks one of the eight at
                // random. The other modes get −1, which falls to default: a normal cube of the
                // random colour.
                if (GlobalConfigObject.GetPurchasedCubeID().Count > 0)
                {
                    spQubeIdx = GlobalConfigObject.GetPurchasedCubeID()[0] - 3;
                    GlobalConfigObject.turnPurchasedCubeIDIndex();
                }
                else
                    spQubeIdx = -1;

                if (m_bInfinityMode && GlobalConfigObject.GetPurchasedCubeID().Count == 0)
                {
                    spQubeIdx = UnityEngine.Random.Range(0, 8);
                }
                Debug.Log("spQubeIdx : " + spQubeIdx.ToString());
                

                switch (spQubeIdx)
                {
                    case 0:
                        go = Instantiate(PyramidQubePerfab, spawnPos, PyramidQubePerfab.transform.rotation) as GameObject;
                        typeOfQube = PYRAMID_QUBE_IDX;
                        break;
                    case 1:
                        go = Instantiate(DiamondQubePerfab, spawnPos, DiamondQubePerfab.transform.rotation) as GameObject;
                        typeOfQube = DIAMOND_QUBE_IDX;
                        break;
                    case 2:
                        go = Instantiate(BlackholeQubePerfab, spawnPos, DiamondQubePerfab.transform.rotation) as GameObject;
                        typeOfQube = BLACKHOLE_QUBE_IDX;
                        break;
                    case 3:
                        go = Instantiate(PowerQubePerfab, spawnPos, DiamondQubePerfab.transform.rotation) as GameObject;
                        typeOfQube = POWER_QUBE_IDX;
                        break;
                    case 4:
                        go = Instantiate(DuplicateQubePerfab, spawnPos, DuplicateQubePerfab.transform.rotation) as GameObject;
                        typeOfQube = DUPLICATE_QUBE_IDX;
                        break;
                    case 5:
                        go = Instantiate(X2QubePerfab, spawnPos, DuplicateQubePerfab.transform.rotation) as GameObject;
                        typeOfQube = X2_QUBE_IDX;
                        break;
                    case 6:
                        go = Instantiate(FreezeQubePerfab, spawnPos, DuplicateQubePerfab.transform.rotation) as GameObject;
                        typeOfQube = FREEZE_QUBE_IDX;
                        break;
                    case 7:
                        go = Instantiate(BulletTimeQubePerfab, spawnPos, DuplicateQubePerfab.transform.rotation) as GameObject;
                        typeOfQube = BULLETTIME_QUBE_IDX;
                        break;
                    default:
                        go = Instantiate(QubePrefab, spawnPos, QubePrefab.transform.rotation) as GameObject;
                        break;
                }

                // The spawn counter restarts after every special attempt, including the default
                // case.
                m_loadingCubes = 0;

                // Both branches play the sound only in infinity mode; the other modes show
                // specials without it.
                if(GlobalConfigObject.GetPurchasedCubeID().Count != 0 && GlobalConfigObject.GetGameMode() == GlobalConfigObject.GameMode.INFINITY)
                    SoundSystem.PlaySFX(specialQubeShowSFX);
                else if (GlobalConfigObject.GetGameMode() == GlobalConfigObject.GameMode.INFINITY)
                    SoundSystem.PlaySFX(specialQubeShowSFX);
            }

            // Edge columns get a box collider 0.135 wide against 0.09 high and deep. It is shifted
            // 0.025 outward, left in column 0 and right in column 8, which stretches the tap area
            // toward the outer side. Column 8 is a literal that matches NUM_OF_COL being 9.
            if(x == 0){
                BoxCollider boxCollider = go.GetComponent<BoxCollider>();
                boxCollider.center = new Vector3(-0.025f,0,0);
                boxCollider.size = new Vector3(0.135f,0.09f,0.09f);
            }

            if (x == 8)
            {
                BoxCollider boxCollider = go.GetComponent<BoxCollider>();
                boxCollider.center = new Vector3(0.025f, 0, 0);
                boxCollider.size = new Vector3(0.135f, 0.09f, 0.09f);
            }



            // The cube's own record of its cell and the table entry are set together, because
            // ArrangeQubeTable and the tap handlers read x_idx and y_idx back from the cube.
            QubeObject qo = go.GetComponent<QubeObject>();
            if (qo)
            {
                qo.SetProps(typeOfQube);
                qo.SetQubeTableInfo(x, y, g_xPos[x], g_yPos[y]);
                SetQubeTableByIdx(qo, x, y);
            }

            // The clock resets only after a spawn, so a tick that returned early fires again on
            // the next frame.
            g_fTime = 0.0f;
        }

        curProduceSpeed = curQubeProducePeriod;
    }

    /// <summary>
    /// Records that row y of column x was emptied. Keeping the largest row means the lowest hole is
    /// filled first and everything above it follows. Cells outside the grid are ignored.
    /// </summary>
    public static void SetQubeTableGap(int x, int y)
    {
        if (x >= 0 && x < NUM_OF_COL && y >= 0 && y < NUM_OF_ROW)
        {
            int curGap = g_yGap[x];
            if (curGap < y)
            {
                g_yGap[x] = y;
            }
        }
    }

    /// <summary>
    /// For each column with a pending gap, it searches up from the gap row for the nearest cube,
    /// moves it into the gap in the table, starts its drop if idle or cooling down, and moves the
    /// gap up to the next empty cell. For example, with gap 13 and cubes at 12 and 11, this frame
    /// moves 12 to 13 and the gap becomes 12, and the next frame moves 11 to 12.
    /// </summary>
    void ArrangeQubeTable()
    {
        for (int i = 0; i < NUM_OF_COL; ++i)
        {
            // 0 also means "no gap". A hole at row 0 needs no filling because no cell lies above
            // it.
            if (g_yGap[i] == 0)
            {
                continue;
            }

            int checkIdx = g_yGap[i];
            while (GetQubeByIndex(i, checkIdx) == null)
            {
                --checkIdx;
                if (checkIdx < 0)
                {
                    g_yGap[i] = 0;
                    checkIdx = -1;
                    break;
                }
            }

            QubeObject qo = GetQubeByIndex(i, checkIdx);
            if (qo)
            {
                SetQubeTableByIdx(null, i, checkIdx);
                SetQubeTableByIdx(qo, i, g_yGap[i]);

                qo.SetQubeTableInfo(i, g_yGap[i], g_xPos[i], g_yPos[g_yGap[i]]);
                // Cubes in other states, such as collecting or loading power, get their new cell
                // here but are not told to drop.
                if (qo.GetStatus() == QubeObject.QubeStatus.IDLE
                    || qo.GetStatus() == QubeObject.QubeStatus.COOLDOWN)
                {
                    qo.StartDrop();
                }
            }

            g_yGap[i]--;
            while (GetQubeByIndex(i, g_yGap[i]) != null)
            {
                g_yGap[i]--;
                if (g_yGap[i] <= 0)
                {
                    g_yGap[i] = 0;
                    break;
                }
            }
        }
    }

    public static GameObject GetScoreLinePlane()
    {
        return m_scoreLinePlane;
    }

    /// <summary>
    /// Returns the fraction of the board the tallest column fills, taken from the smallest occupied
    /// row index over all columns. The highest cube in row 10 gives (14 − 10) / 14 ≈ 0.29, and an
    /// empty board gives 0. Status is not checked; any cube in the table counts.
    /// </summary>
    public static float GetHeightestIdleCubeRate()
    {
        int topRow = NUM_OF_ROW;

        for (int i = 0; i < NUM_OF_COL; ++i)
        {
            // Each column scans only the rows above the best found so far. The scan starts at 14,
            // which GetQubeByIndex treats as out of range.
            for (int j = topRow; j >= 0; --j)
            {
                QubeObject qubeObj = GetQubeByIndex(i, j);
                if (qubeObj != null && j < topRow)
                {
                    topRow = j;
                }
            }
        }

        return (NUM_OF_ROW - topRow) / (float)(NUM_OF_ROW);
    }

    /// <summary>
    /// Puts the idle cube at (x, y) and every idle cube stacked above it in that column into
    /// cooldown.
    /// </summary>
    public static void SetCoolDownBeforeLaunching(QubeObject tabbedQubeObj, int x, int y)
    {
        for (; y >= 0; y--)
        {
            QubeObject qubeObj = GetQubeByIndex(x, y);
            if (qubeObj && qubeObj.m_qubeStatus == QubeObject.QubeStatus.IDLE)
            {
                qubeObj.SetCoolDownQubeProp();
                qubeObj.m_qubeStatus = QubeObject.QubeStatus.COOLDOWN;
            }
        }
    }

    /// <summary>
    /// Snaps a cube to the cell its position falls in and enters it there; the cube's old entry is
    /// left as it was. The index is truncated, not rounded: at x = −185 the cube is 55 units right
    /// of column 0's centre, 55 / 60 gives 0, and it snaps back to −240. A position just left of
    /// −240 also truncates to column 0. Positions outside the grid leave the cube where it is.
    /// </summary>
    public static void AdjustQubePos(QubeObject qubeObj)
    {
        int x = 0;
        int y = 0;

        x = (int)((qubeObj.transform.position.x - UP_LEFT_QUBE_X) / QUBE_SIZE);
        y = (int)((UP_LEFT_QUBE_Y - qubeObj.transform.position.y) / QUBE_SIZE);

        if (x >= 0 && x < NUM_OF_COL && y >= 0 && y < NUM_OF_ROW)
        {
            Vector3 adjustPos = qubeObj.transform.position;
            adjustPos.x = g_xPos[x];
            adjustPos.y = g_yPos[y];

            qubeObj.transform.position = adjustPos;

            g_QubeTable[x, y] = qubeObj;
        }
    }

    /// <summary>
    /// Out-of-range indices return null instead of throwing, which lets the scans in this class run
    /// past the board edges.
    /// </summary>
    public static QubeObject GetQubeByIndex(int x, int y)
    {
        if (x < 0 || x >= NUM_OF_COL || y < 0 || y >= NUM_OF_ROW)
        {
            return null;
        }

        return g_QubeTable[x, y];
    }

    /// <summary>
    /// Cells outside the grid are ignored; passing null empties a cell.
    /// </summary>
    public static void SetQubeTableByIdx(QubeObject qubeObj, int x, int y)
    {
        if (x >= 0 && x < NUM_OF_COL && y >= 0 && y < NUM_OF_ROW)
        {
            g_QubeTable[x, y] = qubeObj;
        }
    }

    public static float GetSpeedUpValue()
    {
        return s_SpeedUpValue;
    }

    public static bool IsPowerMode()
    {
        return ModesInfo[(int)ModeType.POWER].isModeOn;
    }
    public static bool IsFreezeMode()
    {
        return ModesInfo[(int)ModeType.FREEZE].isModeOn;
    }
    public static bool IsBulletTimeMode()
    {
        return ModesInfo[(int)ModeType.BULLETTIME].isModeOn;
    }
    public static bool IsX2Mode()
    {
        return ModesInfo[(int)ModeType.DOUBLE_SCORE].isModeOn;
    }

    /// <summary>
    /// Puts a new normal cube of a random colour straight into the cell at its final position with
    /// its drop stopped, replacing the table entry there.
    /// </summary>
    void ProcessNormalQubeImmediately(int idx_x, int idx_y)
    {
        Vector3 spawnPos = new Vector3(g_xPos[idx_x], g_yPos[idx_y], 0);
        GameObject go = Instantiate(QubePrefab, spawnPos, QubePrefab.transform.rotation) as GameObject;

        QubeObject qo = go.GetComponent<QubeObject>();

        int typeOfQube = UnityEngine.Random.Range(0, TYPES_OF_NORMAL_QUBE);

        if (qo)
        {
            qo.SetProps(typeOfQube);
            qo.SetQubeTableInfo(idx_x, idx_y, g_xPos[idx_x], g_yPos[idx_y]);
            SetQubeTableByIdx(qo, idx_x, idx_y);

            qo.StopDrop();
        }
    }

    void ProcessQubeImmediately(int idx_x,int idx_y,bool bIsNormal)
    {
        if(bIsNormal)
        {
            ProcessNormalQubeImmediately(idx_x,idx_y);
        }
    }

    /// <summary>
    /// Launch cube: replaces itself with a normal cube. Then, for each column in its row, it arms
    /// an idle cube for a pyramid launch and marks every idle cube below it as collected by that
    /// cube. Columns whose cube is cooling down are skipped. A cube in any other state is not armed
    /// but still collects the idle cubes below it.
    /// </summary>
    void TabedPyramidQube(QubeObject qubeObj)
    {
        int i = qubeObj.m_qubeTableInfo.x_idx;
        int j = qubeObj.m_qubeTableInfo.y_idx;

        //Effect
        qubeObj.GetComponent<PyramidQubeObject>().LaunchEffect();

        //Text Hint
        m_SpecialCubeHint.GetSpeccialCubeName("LAUNCH CUBE");

        //Sound
        SoundSystem.PlaySFX(this.SFX_Launch);

        //Destroy
        Destroy(qubeObj.gameObject);

        //Re-Arrange
        ProcessQubeImmediately(i, j, true);

        // Destroy takes effect at the end of the frame and the replacement has already overwritten
        // the table cell, so this loop sees the new cube in the tapped column.
        for (i = 0; i < NUM_OF_COL; i++)
        {
            //***Cube Launching	
            QubeObject lqube = GetQubeByIndex(i, j);
            if (lqube)
            {
                if (lqube.m_qubeStatus == QubeObject.QubeStatus.IDLE)
                {
                    //Power Launching
                    lqube.GetComponent<LaunchingQube>().SetToPyramidLaunchingPower();
                    lqube.m_qubeStatus = QubeObject.QubeStatus.LOADINGPOWER;

                }
                else if (lqube.m_qubeStatus == QubeObject.QubeStatus.COOLDOWN)
                {
                    continue;
                }
				
                for (int jLaunchCollect = j; jLaunchCollect < NUM_OF_ROW; jLaunchCollect++)
                {
                    QubeObject StuffedLQube = GetQubeByIndex(i, jLaunchCollect);
                    if (StuffedLQube && StuffedLQube.m_qubeStatus == QubeObject.QubeStatus.IDLE)
                    {
                        //collect Qube
                        StuffedLQube.m_qubeStatus = QubeObject.QubeStatus.COLLECTING;
                        lqube.IncreaseQubeCollected();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Trigger cube: becomes a normal cube of the diamond's current colour, set to loading power,
    /// and counts as its collected cubes every idle cube of that colour anywhere on the board.
    /// </summary>
    void TabedDiamondQube(QubeObject qubeObj)
    {
        int i = qubeObj.m_qubeTableInfo.x_idx;
        int j = qubeObj.m_qubeTableInfo.y_idx;
        int diamondType = qubeObj.GetComponent<DiamondQubeObject>().GetCurDiamondID();

        //Text Hint
        m_SpecialCubeHint.GetSpeccialCubeName("TRIGGER CUBE");

        //Sound
        SoundSystem.PlaySFX(this.SFX_Trigger);

        //Destroy
        Destroy(qubeObj.gameObject);

        //***Re-Add new qube (power mode) at its position
        Vector3 spawnPos = new Vector3(g_xPos[i], g_yPos[j], 0);
        GameObject go = Instantiate(QubePrefab, spawnPos, QubePrefab.transform.rotation) as GameObject;
        QubeObject nqo = go.GetComponent<QubeObject>();

        if (nqo)
        {
            nqo.SetProps(diamondType);
            nqo.SetQubeTableInfo(i, j, g_xPos[i], g_yPos[j]);
            SetQubeTableByIdx(nqo, i, j);

            nqo.StopDrop();
            nqo.m_qubeStatus = QubeObject.QubeStatus.LOADINGPOWER;
        }

        //Qube Collecting
        for (int nx = 0; nx < NUM_OF_COL; nx++)
        {
            for (int ny = 0; ny < NUM_OF_ROW; ny++)
            {
                if (nx == i && ny == j)
                continue;
				
                QubeObject lqube = GetQubeByIndex(nx, ny);
                if (lqube && lqube.m_qubeStatus == QubeObject.QubeStatus.IDLE
                    && lqube.GetQubeID() == diamondType)
                {
                    //collect Qube
                    lqube.m_qubeStatus = QubeObject.QubeStatus.COLLECTING;
                    nqo.IncreaseQubeCollected();
                }
            }
        }
    }

    /// <summary>
    /// Explosion cube: empties its own cell, records the gap, then marks as collecting every idle
    /// or cooling cube within BlackholeRange steps, counting rows plus columns, which gives a
    /// diamond shape. With range 4 the tapped row spans 9 columns, and rows 4 away cover only the
    /// centre column, 41 cells at most. A cube more than half a cell below its row centre is
    /// skipped.
    /// </summary>
    void TabedBlackholdQube(QubeObject qubeObj)
    {
        int i = qubeObj.m_qubeTableInfo.x_idx;
        int j = qubeObj.m_qubeTableInfo.y_idx;

        //Text Hint
        m_SpecialCubeHint.GetSpeccialCubeName("EXLOSION CUBE");

        //Sound
        SoundSystem.PlaySFX(this.SFX_Explosion);

        //Effect
        qubeObj.GetComponent<BlackHoleQubeObject>().Explosion();

        SetQubeTableByIdx(null, i, j);
        SetQubeTableGap(i, j);

        Destroy(qubeObj.gameObject);

        for (int nj = j - BlackholeRange; nj <= j + BlackholeRange; ++nj)
        {
            if (nj >= NUM_OF_ROW || nj < 0)
            {
                continue;
            }

            // The column span shrinks by one per row away; 2 rows off gives columns i − 2 to i +
            // 2.
            int rangeX = BlackholeRange - Mathf.Abs(nj - j);


            for (int ni = i - rangeX; ni <= i + rangeX; ++ni)
            {
                if (ni >= NUM_OF_COL || ni < 0)
                {
                    continue;
                }

                QubeObject lqube = GetQubeByIndex(ni, nj);

                if (lqube)
                {
                    if (lqube.m_qubeStatus == QubeObject.QubeStatus.IDLE
                        || lqube.m_qubeStatus == QubeObject.QubeStatus.COOLDOWN)
                    {
                        float yPos = lqube.transform.position.y;

                        if (yPos >= g_yPos[nj] - HALF_QUBE_SIZE)
                        {
                            lqube.m_qubeStatus = QubeObject.QubeStatus.COLLECTING;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Mega launch: creates the screen effect on first use, empties the cube's cell and adds
    /// ModeTime to the power mode's total, so repeat triggers lengthen it.
    /// </summary>
    void TabedPowerQube(QubeObject qubeObj)
    {
        qubeObj.GetComponent<PowerQubeObject>().PowerEffect();

        if (m_powScreenEffect == null)
        {
            m_powScreenEffect = qubeObj.GetComponent<PowerQubeObject>().PowerModeScreenEffect();
        }

        m_SpecialCubeHint.GetSpeccialCubeName("MEGA LAUNCH");

        //Sound
        SoundSystem.PlaySFX(this.SFX_MegaLaunch);

        int i = qubeObj.m_qubeTableInfo.x_idx;
        int j = qubeObj.m_qubeTableInfo.y_idx;

        // The cell is emptied and the gap recorded before Destroy, so ArrangeQubeTable drops the
        // cubes above into it.
        SetQubeTableByIdx(null, i, j);
        SetQubeTableGap(i, j);

        Destroy(qubeObj.gameObject);

        ModesInfo[(int)ModeType.POWER].ModeTimeSum += ModesInfo[(int)ModeType.POWER].ModeTime;
        ModesInfo[(int)ModeType.POWER].isModeOn = true;
    }

    void TabedX2Qube(QubeObject qubeObj)
    {
        qubeObj.GetComponent<X2QubeObject>().X2Effect();

        m_SpecialCubeHint.GetSpeccialCubeName("Double Score");

        //Sound
        SoundSystem.PlaySFX(this.SFX_DoubleScore);

        int i = qubeObj.m_qubeTableInfo.x_idx;
        int j = qubeObj.m_qubeTableInfo.y_idx;

        SetQubeTableByIdx(null, i, j);
        SetQubeTableGap(i, j);

        Destroy(qubeObj.gameObject);

        ModesInfo[(int)ModeType.DOUBLE_SCORE].ModeTimeSum += ModesInfo[(int)ModeType.DOUBLE_SCORE].ModeTime;
        ModesInfo[(int)ModeType.DOUBLE_SCORE].isModeOn = true;
    }

    void TabedFreezeQube(QubeObject qubeObj)
    {
        qubeObj.GetComponent<FreezeQubeObject>().FreezeEffect();

        m_SpecialCubeHint.GetSpeccialCubeName("Freeze Time");

        //Sound
        SoundSystem.PlaySFX(this.SFX_Freeze);

        int i = qubeObj.m_qubeTableInfo.x_idx;
        int j = qubeObj.m_qubeTableInfo.y_idx;

        SetQubeTableByIdx(null, i, j);
        SetQubeTableGap(i, j);

        Destroy(qubeObj.gameObject);

        // Freeze holds back both producers, while the round clock keeps running.
        ModesInfo[(int)ModeType.FREEZE].ModeTimeSum += ModesInfo[(int)ModeType.FREEZE].ModeTime;
        ModesInfo[(int)ModeType.FREEZE].isModeOn = true;
    }

    void TabedBulletTimeQube(QubeObject qubeObj)
    {
        qubeObj.GetComponent<FreezeQubeObject>().FreezeEffect();

        m_SpecialCubeHint.GetSpeccialCubeName("Bullet Time");

        //Sound
        SoundSystem.PlaySFX(this.SFX_BulletTime);

        int i = qubeObj.m_qubeTableInfo.x_idx;
        int j = qubeObj.m_qubeTableInfo.y_idx;

        SetQubeTableByIdx(null, i, j);
        SetQubeTableGap(i, j);

        Destroy(qubeObj.gameObject);

        // Bullet time multiplies the spawn period by 5 and slows the round clock to a fifth.
        ModesInfo[(int)ModeType.BULLETTIME].ModeTimeSum += ModesInfo[(int)ModeType.BULLETTIME].ModeTime;
        ModesInfo[(int)ModeType.BULLETTIME].isModeOn = true;
    }

    /// <summary>
    /// Duplicate cube: becomes an idle normal cube of its current colour and turns every other idle
    /// normal cube on the board into that colour, adding an ObjectSway component to each one it
    /// recolours. Cubes that are not idle keep their colour.
    /// </summary>
    void TabedDuplicateQube(QubeObject qubeObj)
    {
        int i = qubeObj.m_qubeTableInfo.x_idx;
        int j = qubeObj.m_qubeTableInfo.y_idx;
        int duplicateType = qubeObj.GetComponent<DuplicateQubeObject>().GetCurDuplicateID();

        //Text Hint
        m_SpecialCubeHint.GetSpeccialCubeName("Duplicate CUBE");

        //Sound
        SoundSystem.PlaySFX(this.SFX_Duplicate);

        //Destroy
        Destroy(qubeObj.gameObject);

        //***Re-Add new qube (power mode) at its position
        Vector3 spawnPos = new Vector3(g_xPos[i], g_yPos[j], 0);
        GameObject go = Instantiate(QubePrefab, spawnPos, QubePrefab.transform.rotation) as GameObject;
        QubeObject nqo = go.GetComponent<QubeObject>();

        if (nqo)
        {
            nqo.SetProps(duplicateType);
            nqo.SetQubeTableInfo(i, j, g_xPos[i], g_yPos[j]);
            SetQubeTableByIdx(nqo, i, j);

            nqo.StopDrop();
            nqo.m_qubeStatus = QubeObject.QubeStatus.IDLE;
        }

        //Qube Collecting
        for (int nx = 0; nx < NUM_OF_COL; nx++)
        {
            for (int ny = 0; ny < NUM_OF_ROW; ny++)
            {
                if (nx == i && ny == j)
                    continue;

                QubeObject lqube = GetQubeByIndex(nx, ny);
                if (lqube)
                {
                    // IDs at or above TYPES_OF_NORMAL_QUBE are skipped; special IDs start at 5, so
                    // specials are not recoloured while the count stays at 4 or below.
                    if (lqube.GetQubeID() >= TYPES_OF_NORMAL_QUBE)
                        continue;

                    if (lqube.m_qubeStatus == QubeObject.QubeStatus.IDLE)
                    {
                        lqube.SetProps(duplicateType);
                        lqube.m_qubeStatus = QubeObject.QubeStatus.IDLE;
                        lqube.gameObject.AddComponent("ObjectSway");
                    }
                }
            }
        }
    }

    /// <summary>
    /// Only idle cubes react. Before scoring is enabled, only a key cube reacts: tapping it
    /// schedules StartCountDown a second later, marks the opening layout as finished and restarts
    /// the post-pause timer. A normal cube loads power directly in power mode; otherwise it loads
    /// only when QuickCheckNeighborhood finds a same-colour neighbour. A special cube runs its
    /// handler and adds 100 points.
    /// </summary>
    void TabedQube(QubeObject qubeObj)
    {
        if (qubeObj.m_qubeStatus != QubeObject.QubeStatus.IDLE)
        {
            Debug.Log("just idle qube can be tabed : " + qubeObj.m_qubeStatus);
            return;
        }

        if (!(qubeObj.isKeyCube || canIncreaseScore))
        {
            return;
        }
        else if (qubeObj.isKeyCube && !canIncreaseScore)
        {
            Invoke("StartCountDown", 1);
            // A column index of 9 keeps GameUpdate out of the layout phase.
            m_PuzzleProgress.X = 9;
            m_PuzzleProgress.Y = 0;

            periodTimePass = 0;
        }

        if (qubeObj.GetQubeID() < TYPES_OF_NORMAL_QUBE)
        {
            if (ModesInfo[(int)ModeType.POWER].isModeOn)
            {
                qubeObj.m_qubeStatus = QubeObject.QubeStatus.LOADINGPOWER;
            }
            else
            {
                if (qubeObj.QuickCheckNeighborhood()) //Check if there are same color qube 
                {
                    //Do Shine effect
                    qubeObj.ShowTappedFX();

                    qubeObj.m_qubeStatus = QubeObject.QubeStatus.LOADINGPOWER;
	                qubeObj.CollectNeighboringQubes(qubeObj,qubeObj);
                }
            }
        }
        else
        {
            //Sound
            SoundSystem.PlaySFX(this.specialQubeTriggerSFX);

            // These 100 points go straight into m_GameScore rather than through IncreaseGameScore,
            // so double score doesn't apply and the score text is not refreshed here.
            if (qubeObj.GetQubeID() == PYRAMID_QUBE_IDX)
            {
                TabedPyramidQube(qubeObj);
                m_GameScore += 100;
            }
            else if (qubeObj.GetQubeID() == DIAMOND_QUBE_IDX)
            {
                TabedDiamondQube(qubeObj);
                m_GameScore += 100;
            }
            else if (qubeObj.GetQubeID() == BLACKHOLE_QUBE_IDX)
            {
                TabedBlackholdQube(qubeObj);
                m_GameScore += 100;
            }
            else if (qubeObj.GetQubeID() == POWER_QUBE_IDX)
            {
                TabedPowerQube(qubeObj);
                m_GameScore += 100;
            }
            else if (qubeObj.GetQubeID() == DUPLICATE_QUBE_IDX)
            {
                TabedDuplicateQube(qubeObj);
                m_GameScore += 100;
            }
            else if (qubeObj.GetQubeID() == X2_QUBE_IDX)
            {
                TabedX2Qube(qubeObj);
                m_GameScore += 100;
            }
            else if (qubeObj.GetQubeID() == FREEZE_QUBE_IDX)
            {
                TabedFreezeQube(qubeObj);
                m_GameScore += 100;
            }
            else if (qubeObj.GetQubeID() == BULLETTIME_QUBE_IDX)
            {
                TabedBulletTimeQube(qubeObj);
                m_GameScore += 100;
            }	
        }
    }

    /// <summary>
    /// Handles one tap per press through GetMouseButtonDown. In power mode it also raycasts on
    /// every frame the button is held, so dragging taps each cube passed over. On the press frame
    /// both blocks can hit the same normal cube; the first call sets LOADINGPOWER and the second
    /// returns because the cube is no longer idle.
    /// </summary>
    void InputUpdate()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = mainCamera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit))
            {
                Debug.Log("I hit something");
                QubeObject qubeObj = hit.collider.GetComponent<QubeObject>();
                if (qubeObj)
                {
                    Debug.Log("I hit a cube");
                    TabedQube(qubeObj);
                }
            }
        }

        //When Power Mode ,Touch on not only one point is supported
        if (IsPowerMode())
        {
            if (Input.GetMouseButton(0))
            {

                Ray ray = mainCamera.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit))
                {
                    Debug.Log("I hit something while powerMode");
                    QubeObject qubeObj = hit.collider.GetComponent<QubeObject>();
                    if (qubeObj)
                    {
                        Debug.Log("I hit a cube");
                        TabedQube(qubeObj);
                    }
                }
            }
        }
    }


    /// <summary>
    /// Sets the bar width. The timed modes show the time remaining; infinity shows wave energy or,
    /// during a rocket high, the rocket time remaining.
    /// </summary>
    void TimerBarUpdate()
    {
        if (m_timerBarGUI)
        {
            Vector2 scale;
            if (!m_bInfinityMode)
            {
                // For example, 30 seconds into a 120-second round gives (1 − 0.25) × 17 = 12.75.
                scale = new Vector2((1 - m_currentGameTime / m_fGameTime) * TIMER_BAR_X_SCALE, TIMER_BAR_Y_SCALE);
            }
            else if (m_bPuzzleMode)
            {
                scale = new Vector2(1.0f, 1.0f);
            }
            else
            {
                if (!inRocketHigh)
                {
                    // Energy over the wave's target. A rocket high starts only once the ratio
                    // exceeds 1, for example at 101 cubes in wave 1.
                    float rate = rocketHighEnergy / (infiniteLevelGap * rocketHighLevel);
                    if (rate > 1)
                    {
                        rate = 1;
                        InitRocketHigh();
                    }

                    scale = new Vector2(rate * TIMER_BAR_X_SCALE, TIMER_BAR_Y_SCALE);
                }
                else
                {
                    rocketHighTimePass += Time.deltaTime;

                    // The time is clamped after EndRocketHigh, so the bar is drawn empty on this
                    // frame.
                    if (rocketHighTimePass >= rocketHighTime)
                    {
                        EndRocketHigh();
                        rocketHighTimePass = rocketHighTime;
                    }

                    scale = new Vector2((1.0f - rocketHighTimePass / rocketHighTime) * TIMER_BAR_X_SCALE, TIMER_BAR_Y_SCALE);
                }
            }

            m_timerBarGUI.GetComponent<exSprite>().scale = scale;
        }
    }

    /// <summary>
    /// Starts a rocket high: background particles off, the hint showing this wave's multiplier (1.5
    /// + 1 × 0.5 = 2.0 at wave 1), and the energy and rocket clock restarted.
    /// </summary>
    void InitRocketHigh()
    {
        BGFX.enableEmission = false;

        rocketHighFont.StartRocketHigh(rocketTimeScore + rocketHighLevel * 0.5f);

        inRocketHigh = true;
        rocketHighTimePass = 0.0f;
        rocketHighEnergy = 0;
        // The wave number goes up here, at the start, so IncreaseGameScore uses the wave before it,
        // the multiplier shown.
        rocketHighLevel++;
    }

    public static int getRocketHighLevel()
    {
        return rocketHighLevel;
    }

    /// <summary>
    /// Destroys every cube, stops production and music until Update's rocketHighEndPeriod has
    /// passed, and resets the points that shorten the infinity spawn period.
    /// </summary>
    void EndRocketHigh()
    {

        AllQubeBreak();

        inRocketHigh = false;

        canProduce = false;
        rocketHighFont.EndRocketHigh();

        accumulateScoreSinceRocketHigh = 0;
        SoundSystem.StopBGM();

        BGFX.enableEmission = true;

    }


    void TapTryAgain()
    {
    }

    /// <summary>
    /// Adds points, doubled in double-score mode, and refreshes the score and combo text. In
    /// infinity mode it also updates the colour count, the rocket-high bonus and the spawn period.
    /// Nothing happens until scoring is enabled.
    /// </summary>
    public static void IncreaseGameScore(int point)
    {
        if (canIncreaseScore)
        {
            if (!ModesInfo[(int)ModeType.DOUBLE_SCORE].isModeOn)
                m_GameScore += point;
            else
                m_GameScore += point * 2;

            m_scoreGUI.GetComponent<exSpriteFont>().text = m_GameScore.ToString();
            m_comboGUI.GetComponent<exSpriteFont>().text = ComboTimes.ToString();

            if (m_bInfinityMode)
            {
                if ((m_GameScore >= 3000) && (m_GameScore < 18000))
                {
                    TYPES_OF_NORMAL_QUBE = 3;
                }
                else if (m_GameScore >= 18000)
                {
                    TYPES_OF_NORMAL_QUBE = 4;
                }

                if (inRocketHigh)
                {
                    // During the first rocket high the level already reads 2, so a 50-point gain
                    // adds 50 × (1.5 + 1 × 0.5) = 100.
                    rocketHighScore += (int)(point * (rocketTimeScore + (rocketHighLevel - 1) * 0.5f));
                }

                accumulateScoreSinceRocketHigh += point;

                // While the score is at most 1000, speedPerCubes goes to 2000 and stays there
                // until Start, which halves curDropSpeed. The period set here is replaced on the
                // next assignment.
                if (m_GameScore <= 1000)
                {
                    QubeProducePeriod = 0.5f;
                    speedPerCubes = 2000;
                }

                // The division is between integers, so the period steps down once per full 3000
                // points: 4500 points at wave 2 gives 0.5 − 1 × 0.04 = 0.46.
                QubeProducePeriod = 0.5f - (accumulateScoreSinceRocketHigh / 3000) * (rocketHighLevel * 0.02f);
            }
        }
    }

    /// <summary>
    /// Counts a gained cube. It adds rocket-high energy outside a rocket high, recomputes
    /// curDropSpeed from the count before this cube and updates the counter text. For example, 900
    /// cubes with speedPerCubes at 1000 gives 0.9, and from 1800 cubes on the value stays at 1.8.
    /// </summary>
    public static void IncreaseGameGubes()
    {
        if (canIncreaseScore)
        {
            if (!inRocketHigh)
            {
                rocketHighEnergy++;
            }

            int cappedCubes;
            if (m_GameCubes <= 1800)
                cappedCubes = m_GameCubes;
            else
                cappedCubes = 1800;

            curDropSpeed = (float)cappedCubes / (float)speedPerCubes;

            m_GameCubes++;
            m_cubesGainGUI.GetComponent<exSpriteFont>().text = m_GameCubes.ToString();
        }
    }

    public static int GetGameCubes()
    {
        return m_GameCubes;
    }

    public static void SetGameCubes(int i)
    {
        m_GameCubes = i;
    }

    public static void AddComboTimes(int Value)
    {
        ComboTimes = ComboTimes + Value;
    }

    public static int GetComboTimes()
    {
        return ComboTimes;
    }


    //******GUI STUFF*********//
    public static void ShowPauseMenu()
    {
        // Shows the pause overlay and places the buttons for each mode. Infinity, cube war and
        // one-minute stack restart, quit and resume; cash play offers only quit and resume. Time
        // stops until HidePauseMenu.
        m_msgMaskGUI.renderer.enabled = true;
        m_pauseMsgGUI.renderer.enabled = true;

        if (GlobalConfigObject.GetGameMode() == GlobalConfigObject.GameMode.INFINITY)
        {
            m_quitBtnGUI.transform.position = new Vector3(0.0f, 40.0f, 100.0f);
            m_quitBtnGUI.GetComponent<QuitBtn>().Enable();
            m_restartBtnGUI.transform.position = new Vector3(0.0f, 150.0f, 100.0f);
            m_restartBtnGUI.GetComponent<RestartBtn>().Enable();
            m_resumeBtnGUI.transform.position = new Vector3(0.0f, -70.0f, 100.0f);
        }
        else if (GlobalConfigObject.GetGameMode() == GlobalConfigObject.GameMode.CUBEWAR)
        {
            m_quitBtnGUI.transform.position = new Vector3(0.0f, 40.0f, 100.0f);
            m_quitBtnGUI.GetComponent<QuitBtn>().Enable();
            m_restartBtnGUI.transform.position = new Vector3(0.0f, 150.0f, 100.0f);
            m_restartBtnGUI.GetComponent<RestartBtn>().Enable();
            m_resumeBtnGUI.transform.position = new Vector3(0.0f, -70.0f, 100.0f);
        }
        else if (GlobalConfigObject.GetGameMode() == GlobalConfigObject.GameMode.ONEMIN)
        {
            m_quitBtnGUI.transform.position = new Vector3(0.0f, 40.0f, 100.0f);
            m_quitBtnGUI.GetComponent<QuitBtn>().Enable();
            m_restartBtnGUI.transform.position = new Vector3(0.0f, 150.0f, 100.0f);
            m_restartBtnGUI.GetComponent<RestartBtn>().Enable();
            m_resumeBtnGUI.transform.position = new Vector3(0.0f, -70.0f, 100.0f);
        }
        else if (GlobalConfigObject.GetGameMode() == GlobalConfigObject.GameMode.CASHPLAY)
        {
            m_quitBtnGUI.transform.position = new Vector3(0.0f, 150.0f, 100.0f);
            m_resumeBtnGUI.transform.position = new Vector3(0.0f, 40.0f, 100.0f);
        }

        m_resumeBtnGUI.GetComponent<ResumeBtn>().Enable();

        Time.timeScale = 0.0f;
    }

    public static void HidePauseMenu()
    {
        m_msgMaskGUI.renderer.enabled = false;
        m_pauseMsgGUI.renderer.enabled = false;

        m_continueBtnGUI.GetComponent<continueBtn>().Disable();
        m_restartBtnGUI.GetComponent<RestartBtn>().Disable();
        m_quitBtnGUI.GetComponent<QuitBtn>().Disable();
        m_resumeBtnGUI.GetComponent<ResumeBtn>().Disable();

        // Time resumes only once SetGameReady has run; before that the scale is left at 0.
        if (m_bGameReady == true)
            Time.timeScale = 1.0f;
    }

    public static void ShowGameOverMenu()
    {

        // Game-over overlay: counts a great score above 1000, stops time and places the buttons
        // for each mode. Infinity adds the continue button, and cash play disables the score
        // button.
        Debug.Log("ShowGameOver");
        m_msgMaskGUI.renderer.enabled = true;
        m_gameoverGUI.renderer.enabled = true;
        if (BasicGameLogic.m_GameScore > 1000)
        {
            //Save number of great score point
            GlobalConfigObject.AddGreatScoreTimes();
            Debug.Log("Added GreatScoreTimes to :" + GlobalConfigObject.GetGreatScoreTimes().ToString());
        }
        Time.timeScale = 0.0f;
        m_scoreBtnGUI.GetComponent<ScoreBtn>().Enable();

        Debug.Log(GlobalConfigObject.GetGameMode().ToString());
        if (GlobalConfigObject.GetGameMode() == GlobalConfigObject.GameMode.CUBEWAR)
        {
            m_restartBtnGUI.transform.position = new Vector3(0.0f, 60.0f, 100.0f);
            m_restartBtnGUI.GetComponent<RestartBtn>().Enable();
        }
        else if (GlobalConfigObject.GetGameMode() == GlobalConfigObject.GameMode.CASHPLAY)
        {
            m_scoreBtnGUI.transform.position = new Vector3(0.0f, 60.0f, 100.0f);
            m_scoreBtnGUI.GetComponent<ScoreBtn>().Disable();

        }
        else if (GlobalConfigObject.GetGameMode() == GlobalConfigObject.GameMode.INFINITY)
        {
            m_continueBtnGUI.transform.position = new Vector3(0.0f, 120.0f, 100.0f);
            m_continueBtnGUI.GetComponent<continueBtn>().Enable();
            m_scoreBtnGUI.transform.position = new Vector3(0.0f, 0, 100.0f);
            m_restartBtnGUI.transform.position = new Vector3(0.0f, -120.0f, 100.0f);
            m_restartBtnGUI.GetComponent<RestartBtn>().Enable();
        }
        else
        {
            m_restartBtnGUI.transform.position = new Vector3(0.0f, 60.0f, 100.0f);
            m_restartBtnGUI.GetComponent<RestartBtn>().Enable();
        }
    }

    public static void HideGameOverMenu()
    {
        m_msgMaskGUI.renderer.enabled = false;
        m_gameoverGUI.renderer.enabled = false;
        m_continueBtnGUI.GetComponent<continueBtn>().Disable();
        m_restartBtnGUI.GetComponent<RestartBtn>().Disable();
        m_scoreBtnGUI.GetComponent<ScoreBtn>().Disable();
    }

    public static void ShowGameTimeoutMenu()
    {
        m_msgMaskGUI.renderer.enabled = true;
        m_timeoutGUI.renderer.enabled = true;

        Time.timeScale = 0.0f;
    }

    public static void ShowGameTimeoutMenuEnd()
    {
        // Second step of the timeout screen: enables the score button and, in one-minute mode,
        // moves the share button to y = −240.
        m_scoreBtnGUI.GetComponent<ScoreBtn>().Enable();

        if (GlobalConfigObject.GetGameMode() == GlobalConfigObject.GameMode.ONEMIN)
            m_shareBtnGUI.transform.position = new Vector3(0.0f, -240.0f, 100.0f);

        Time.timeScale = 0.0f;
    }

    public static void HideGameTimeoutMenu()
    {
        m_msgMaskGUI.renderer.enabled = false;
        m_timeoutGUI.renderer.enabled = false;
        m_scoreBtnGUI.GetComponent<ScoreBtn>().Disable();
    }

    void ShowWave()
    {
        //Show Wave message for first time
        if (GlobalConfigObject.GetGameMode() == GlobalConfigObject.GameMode.INFINITY)
        {
            Debug.Log("SSS");
            rocketHighFont.gameObject.SetActive(true);
            StartCoroutine(rocketHighFont.ShowWave());
        }
    }

    public void showContinueContent()
    {
        // Swaps the game-over menu for the continue panel while keeping the mask shown.
        m_ContinueContent.SetActive(true);
        HideGameOverMenu();
        m_msgMaskGUI.renderer.enabled = true;
    }

    public void hideContinueContent()
    {
        m_ContinueContent.SetActive(false);
        ShowGameOverMenu();
    }

    public void SetContinueStatus()
    {
        // Saves the score, wave, cubes and combo for Start to restore on the next infinity game.
        GlobalConfigObject.SetInfinityContinueStatus(m_GameScore, rocketHighLevel, m_GameCubes, ComboTimes);
    }

    //Puzzle Part
    void PrepareCubeForPuzzle()
    {
        // Builds a fixed list and only writes it to the log; the layout actually produced comes
        // from PuzzleInfo.
        List<string> QubeSet = new List<string>();

        QubeSet.Add("E");
        QubeSet.Add("E");
        QubeSet.Add("E");
        QubeSet.Add("E");
        QubeSet.Add("RR");
        QubeSet.Add("E");
        QubeSet.Add("E");
        QubeSet.Add("E");
        QubeSet.Add("E");

        foreach (string s in QubeSet)
        {
            Debug.Log(s);
        }
    }

    void ProduceCubeForPuzzle()
    {
        // Lays out the opening board from PuzzleInfo at three times normal speed. Every 0.1
        // seconds of scaled time it either drops the cube for the next letter in the current
        // column or moves on to the next column. After column 8 it stops production and schedules
        // EndPuzzleProducingPhase 3 seconds of scaled time later, about one real second at this
        // speed.
        Time.timeScale = 3.0f;
        if (!StartSetPuzzle)
        {
            return;
        }

        // ProduceQube, which runs the production clock, returns at once in puzzle mode, so the
        // clock is run here.
        if (GlobalConfigObject.GetGameMode() == GlobalConfigObject.GameMode.PUZZLE)
            g_fTime += Time.deltaTime;

        if (ModesInfo[(int)ModeType.FREEZE].isModeOn)
        {
            return;
        }

        float curQubeProducePeriod = 0.1f;

        if (g_fTime >= curQubeProducePeriod)
        {
            int x = m_PuzzleProgress.X;

            //Exceptional Circumstances
            if ((PuzzleInfo[x].Length == 1) && (PuzzleInfo[x] == "E"))
            {
                m_PuzzleProgress.X += 1;
                m_PuzzleProgress.Y = 0;
                if (m_PuzzleProgress.X > 8)
                {
                    canProduce = false;

                    Invoke("EndPuzzleProducingPhase", 3);
                }
                return;
            }

            //Next Line
            if (m_PuzzleProgress.Y == PuzzleInfo[x].Length)
            {
                m_PuzzleProgress.X += 1;
                m_PuzzleProgress.Y = 0;
                if (m_PuzzleProgress.X > 8)
                {
                    canProduce = false;

                    Invoke("EndPuzzleProducingPhase", 3);
                }
                return;
            }


            //Actual Production
            int y = 0;
            // Same scan as ProduceQube: a full column ends the game, and an empty one fills from
            // row 13.
            while (g_QubeTable[x, y] == null)
            {
                ++y;
                if (y >= NUM_OF_ROW)
                {
                    y = NUM_OF_ROW;
                    break;
                }
            }

            if (y == 0)
            { //game over condition
                m_bGameOver = true;
                SoundSystem.StopBGM();

                UpdateGameData();
                this.gameObject.GetComponent<GameOverBehaviour>().Enable();

                return;
            }

            y--;

            //spawn qube

            bool KeyCube = false;
            bool wTouch = false;

            Vector3 spawnPos = new Vector3(g_xPos[x], g_initYPos, 0);

            GameObject go = null;

            int typeOfQube = UnityEngine.Random.Range(0, TYPES_OF_NORMAL_QUBE);

            char[] Sig = PuzzleInfo[x].ToCharArray();

            // Letter legend: R red, r red key, C red key with touch hint, B blue, H blue with
            // touch hint, Y yellow, G green; any other letter keeps the random colour. For
            // example, CRRGGGG drops a red key, two reds, then four greens, stacking upward.
            if (Sig[m_PuzzleProgress.Y] == 'R')
                typeOfQube = 0;
            else if (Sig[m_PuzzleProgress.Y] == 'r')
            {
                typeOfQube = 0;
                KeyCube = true;
            }
            else if (Sig[m_PuzzleProgress.Y] == 'C')
            {
                typeOfQube = 0;
                wTouch = true;
                KeyCube = true;
            }
            else if (Sig[m_PuzzleProgress.Y] == 'B')
                typeOfQube = 1;
            else if (Sig[m_PuzzleProgress.Y] == 'H')
            {
                typeOfQube = 1;
                wTouch = true;
            }
            else if (Sig[m_PuzzleProgress.Y] == 'Y')
                typeOfQube = 2;
            else if (Sig[m_PuzzleProgress.Y] == 'G')
                typeOfQube = 3;

            // Only a normal spawn moves to the next letter, so a special spawn here doesn't use
            // one up. m_loadingCubes is not counted in this method.
            if (m_loadingCubes < m_SpecialQubeLoading)
            {
                go = Instantiate(QubePrefab, spawnPos, QubePrefab.transform.rotation) as GameObject;
                m_PuzzleProgress.Y += 1;
            }
            else
            {
                int spQubeIdx = 0;

                if (GlobalConfigObject.GetPurchasedCubeID().Count > 0)
                {
                    spQubeIdx = GlobalConfigObject.GetPurchasedCubeID()[0] - 3;
                    GlobalConfigObject.turnPurchasedCubeIDIndex();
                }
                else
                    spQubeIdx = -1;

                if (m_bInfinityMode && GlobalConfigObject.GetPurchasedCubeID().Count == 0)
                {
                    spQubeIdx = UnityEngine.Random.Range(0, 8);
                }
                Debug.Log("spQubeIdx : " + spQubeIdx.ToString());


                switch (spQubeIdx)
                {
                    case 0:
                        go = Instantiate(PyramidQubePerfab, spawnPos, PyramidQubePerfab.transform.rotation) as GameObject;
                        typeOfQube = PYRAMID_QUBE_IDX;
                        break;
                    case 1:
                        go = Instantiate(DiamondQubePerfab, spawnPos, DiamondQubePerfab.transform.rotation) as GameObject;
                        typeOfQube = DIAMOND_QUBE_IDX;
                        break;
                    case 2:
                        go = Instantiate(BlackholeQubePerfab, spawnPos, DiamondQubePerfab.transform.rotation) as GameObject;
                        typeOfQube = BLACKHOLE_QUBE_IDX;
                        break;
                    case 3:
                        go = Instantiate(PowerQubePerfab, spawnPos, DiamondQubePerfab.transform.rotation) as GameObject;
                        typeOfQube = POWER_QUBE_IDX;
                        break;
                    case 4:
                        go = Instantiate(DuplicateQubePerfab, spawnPos, DuplicateQubePerfab.transform.rotation) as GameObject;
                        typeOfQube = DUPLICATE_QUBE_IDX;
                        break;
                    case 5:
                        go = Instantiate(X2QubePerfab, spawnPos, DuplicateQubePerfab.transform.rotation) as GameObject;
                        typeOfQube = X2_QUBE_IDX;
                        break;
                    case 6:
                        go = Instantiate(FreezeQubePerfab, spawnPos, DuplicateQubePerfab.transform.rotation) as GameObject;
                        typeOfQube = FREEZE_QUBE_IDX;
                        break;
                    case 7:
                        go = Instantiate(BulletTimeQubePerfab, spawnPos, DuplicateQubePerfab.transform.rotation) as GameObject;
                        typeOfQube = BULLETTIME_QUBE_IDX;
                        break;
                    default:
                        go = Instantiate(QubePrefab, spawnPos, QubePrefab.transform.rotation) as GameObject;
                        break;
                }

                m_loadingCubes = 0;

                if (GlobalConfigObject.GetPurchasedCubeID().Count != 0 && GlobalConfigObject.GetGameMode() == GlobalConfigObject.GameMode.INFINITY)
                    SoundSystem.PlaySFX(specialQubeShowSFX);
                else if (GlobalConfigObject.GetGameMode() == GlobalConfigObject.GameMode.INFINITY)
                    SoundSystem.PlaySFX(specialQubeShowSFX);
            }

            if (x == 0)
            {
                BoxCollider boxCollider = go.GetComponent<BoxCollider>();
                boxCollider.center = new Vector3(-0.025f, 0, 0);
                boxCollider.size = new Vector3(0.135f, 0.09f, 0.09f);
            }

            if (x == 8)
            {
                BoxCollider boxCollider = go.GetComponent<BoxCollider>();
                boxCollider.center = new Vector3(0.025f, 0, 0);
                boxCollider.size = new Vector3(0.135f, 0.09f, 0.09f);
            }

            QubeObject qo = go.GetComponent<QubeObject>();
            if (qo)
            {
                // Hints are parented to the cube so they move with it. The key flag lets TabedQube
                // accept the cube before scoring starts.
                if (wTouch)
                {
                    GameObject Hint = Instantiate(TouchHint) as GameObject;
                    Hint.transform.parent = qo.transform;
                    Hint.transform.localPosition = new Vector3(0.0f, 0.4f, 0.07f);
                }
                if (KeyCube)
                {
                    qo.isKeyCube = true;

                    GameObject Hint = Instantiate(TargetHint) as GameObject;
                    Hint.transform.parent = qo.transform;
                    Hint.transform.localPosition = new Vector3(0.0f, 0.0f, 0.07f);
                }

                qo.SetProps(typeOfQube);
                qo.SetQubeTableInfo(x, y, g_xPos[x], g_yPos[y]);
                SetQubeTableByIdx(qo, x, y);
            }

            g_fTime = 0.0f;
        }

        curProduceSpeed = 0.2f;
    }

    void EndPuzzleProducingPhase()
    {
        // Ends the layout phase: ProduceQube may now spawn, GameUpdate switches to input, and time
        // returns to normal speed.
        endPuzzleProducing = true;
        Time.timeScale = 1.0f;
    }

    void StartCountDown()
    {
        // Tells the countdown object that the key cube was tapped.
        GameObject.Find("titleCountDown_Dummy").GetComponent<GameCountdownToStart>().CorrectLaunch = true;
    }

    public void InitEnded()
    {
        Debug.Log("StartSetPuzzle");
        StartSetPuzzle = true;
    }

    public void EndCashplay()
    {
        if (GlobalConfigObject.GetGameMode() == GlobalConfigObject.GameMode.CASHPLAY)
        {
            FadeInOut.FadeIn(Color.black, 1.0f, true, true);
        }
    }

    public void ReportCashplay()
    {
        GlobalConfigObject.SetGameMode(GlobalConfigObject.GameMode.INFINITY);
        // The final cash-play score is points plus 25 per combo; 4000 points with 12 combos
        // reports 4300. The mode is then set back to INFINITY and time restored.
        GlobalConfigObject.CashplayGameScore = m_GameScore + ComboTimes * 25;
        Cashplay.Client.ReportGameFinish(m_GameScore + ComboTimes * 25);
        Time.timeScale = 1.0f;
    }

    /// <summary>
    /// Leaving the app during a cash game forfeits it; coming back does not.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus && GlobalConfigObject.GetGameMode() == GlobalConfigObject.GameMode.CASHPLAY)
            Cashplay.Client.ForfeitGame();
    }

    void OnApplicationQuit()
    {
        // Quitting during a cash game forfeits it, the same as leaving the app.
        if (GlobalConfigObject.GetGameMode() == GlobalConfigObject.GameMode.CASHPLAY)
            Cashplay.Client.ForfeitGame();
    }

    void OnGUI()
    {
        // Debug overlay showing the mode flags and whether production is on.
        if (GlobalConfigObject.DebugMode)
        {
            GUI.Label(new Rect(200, 30, 100, 30), m_bInfinityMode.ToString());
            GUI.Label(new Rect(200, 60, 100, 30), m_bOneMinMode.ToString());
            GUI.Label(new Rect(200, 90, 100, 30), m_bCubeWarMode.ToString());
            GUI.Label(new Rect(200, 120, 100, 30), m_bPuzzleMode.ToString());
            GUI.Label(new Rect(200, 150, 100, 30), canProduce.ToString());
        }
    }

}

/*
 * Holds the rest of the game class's fields: board geometry constants, the shared production
 * clock, score and cube counts, the GUI objects Awake looks up, the game-state flags, and the
 * opening-layout and cash-play data. Most of them are static, so they outlive a scene and Start
 * resets them for each game.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class BasicGameLogic : MonoBehaviour
{
    //Other Qool Properties
    public float curProduceSpeed = 0.0f;

    /// <summary>
    /// Centre of the top-left cell; column and row positions step by 60 to the right and downward
    /// from here.
    /// </summary>
    private const float UP_LEFT_QUBE_X = -240.0f;
    private const float UP_LEFT_QUBE_Y = 510.0f;
    /// <summary>
    /// Blackhole reach, counted in rows plus columns.
    /// </summary>
    private const int BlackholeRange = 4;

    /// <summary>
    /// Spawn height, 100 units above the top row's centre, so new cubes fall into the board.
    /// </summary>
    private float g_initYPos = 610.0f;
    /// <summary>
    /// Production clock shared by ProduceQube and ProduceCubeForPuzzle.
    /// </summary>
    private float g_fTime = 0.0f;

    private static int m_GameScore;
    private static int m_GameCubes;

    private static GameObject m_scoreLinePlane;
    private static GameObject m_comboGUI;
    private static GameObject m_scoreGUI;
    private static GameObject m_cubesGainGUI;
    private static GameObject m_timerGUI;
    private static GameObject m_timerBarGUI;
    private static GameObject m_timerLayoutGUI;
    private static GameObject m_continueBtnGUI;
    private static GameObject m_restartBtnGUI;
    private static GameObject m_quitBtnGUI;
    private static GameObject m_scoreBtnGUI;
    private static GameObject m_resumeBtnGUI;
    private static GameObject m_shareBtnGUI;
    private static GameObject m_speedupBtnGUI;
    private static GameObject m_pauseMsgGUI;
    private static GameObject m_gameoverGUI;
    private static GameObject m_msgMaskGUI;
    private static GameObject m_timeoutGUI;

    public GameObject m_ContinueContent;

    private float TIMER_BAR_X_SCALE = 17.0f;
    private float TIMER_BAR_Y_SCALE = 1.4f;
    private float m_currentGameTime = 0.0f;

    private static bool m_bGameOver;
    private static bool m_bSpeedUp;
    private static bool m_bGamePaused;
    private static bool m_bGameReady;
    private static bool m_bInfinityMode;
    private static bool m_bOneMinMode;
    private static bool m_bCubeWarMode;
    private static bool m_bPuzzleMode;
    private static bool m_bCashPlayMode;
    private static int m_loadingCubes;

    public static int DestroyedR;
    public static int DestroyedY;
    public static int DestroyedB;

    public GameObject debugBall;

    public SpecialCubeHint m_SpecialCubeHint = null;

    //Puzzle 
    [System.Serializable]
    public class PuzzleProgressInfo
    {
        /// <summary>
        /// X is the column being laid out, 0 to 8, and Y the next letter in its string; X above 8
        /// means the layout is done.
        /// </summary>
        public int X = 0;
        public int Y = 0;
    }
    public PuzzleProgressInfo m_PuzzleProgress = new PuzzleProgressInfo();
    /// <summary>
    /// One string per column. Each letter is one cube, listed from the bottom up in drop order.
    /// The middle column's bottom cube is the red key with the touch hint; its tap starts the game.
    /// </summary>
    public List<string> PuzzleInfo = new List<string>
        {"RR",
         "RR",
         "RR",
         "RR",
         "CRRGGGG",
         "RR",
         "RR",
         "RR",
         "RR"};
    public GameCountdownToStart GCTS = null;
    /// <summary>
    /// Set by EndPuzzleProducingPhase; until then ProduceQube spawns nothing.
    /// </summary>
    private bool endPuzzleProducing = false;

    private float startGameCountDown = 0.5f;


    public GameObject TargetHint = null;
    public GameObject TouchHint = null;
    public bool StartSetPuzzle = false;

    List<int> CashplayPosX = new List<int>();
    List<int> CashplayCube = new List<int>();
}

/*
 * Plays the end-of-game sequence once Enable is called, along one of two paths chosen by the
 * SetTimeOut flag. On timeout, Update repaints the board row by row from the top with the
 * countdown material and marks each qube idle. It then hands off to the combo bonus or, in cash
 * play, the timeout menu. Otherwise it runs a white fade in and out, destroys every qube, waits
 * and shows the game-over menu. SetTimeOut must be called before Enable so that both the sound and
 * the path match.
 */
using UnityEngine;

public class GameOverBehaviour : MonoBehaviour {

    public ComboBonusFont comboBonusFont;

    public AudioClip gameOverSFX;
    public AudioClip timeOutSFX;

    /// <summary>
    /// Gates all of Update. It is cleared by Disable or when either path finishes.
    /// </summary>
    private bool m_bEnable = false;
    private float m_Time;
    public float m_progressTime = 0.5f;
    /// <summary>
    /// Row cursor for the timeout sweep, starting at the top row NUM_OF_ROW - 1 and moving down.
    /// </summary>
    private int m_updateY;

    private bool b_Timeout = false;

    private enum GameOverStage
    {
        GO_READY = 0,
        GO_FADEIN = 1,
        GO_FADEOUT = 2,
        GO_QUBEBREAK = 3,
        GO_DONE = 4
    }
    private GameOverStage m_GOStage;
	// Use this for initialization
	void Start () {
        m_bEnable = false;
        b_Timeout = false;
        // Starting at m_progressTime, which is above the 0.05 step, lets the first timeout row
        // repaint on the first enabled frame.
        m_Time = m_progressTime;
        m_updateY = BasicGameLogic.NUM_OF_ROW - 1;
        m_GOStage = GameOverStage.GO_READY;
    }
	
	// Update is called once per frame
	void Update () {
        m_Time += Time.deltaTime; 

        if (m_bEnable == true)
        {
            if (b_Timeout == true)
            {
                // One row per 0.05 seconds of accumulated time. m_Time is reset after each row
                // whether or not that row had qubes.
                if (m_Time >= 0.05f)
                {
                    bool bIfUpdate = false;

                    for (int i = 0; i < BasicGameLogic.NUM_OF_COL; i++)
                    {
                        QubeObject qube = BasicGameLogic.GetQubeByIndex(i, m_updateY);
                        if (qube)
                        {
                            qube.renderer.material = qube.g_cdQubeMat;
                            bIfUpdate = true;

                            qube.m_qubeStatus = QubeObject.QubeStatus.IDLE;
                        }
                    }

                    m_Time = 0.0f;

                    // An empty row ends the sweep, so rows below a gap stay untouched; the combo
                    // bonus display then takes over (in cash play the report, which adds the
                    // combos itself).
                    if (bIfUpdate == true)
                        m_updateY--;
                    else
                    {
                        m_updateY = BasicGameLogic.NUM_OF_ROW - 1;
                        m_bEnable = false;

                        if (GlobalConfigObject.GetGameMode() == GlobalConfigObject.GameMode.CASHPLAY)
                        {
                            BasicGameLogic.ShowGameTimeoutMenu();
                            BasicGameLogic.Instance.EndCashplay();
                        }
                        else
                        {
                            comboBonusFont.StartShow();
                        }
                    }
                }
            }
            else
            {
                // At most one stage runs per frame, and only after any running fade ends, so the
                // fade-in finishes before the fade-out begins.
                if (FadeInOut.IsFade() == true)
                {
                    return;
                }

                switch (m_GOStage)
                {
                    case GameOverStage.GO_READY:
                        FadeInOut.FadeIn(new Color(1.0f, 1.0f, 1.0f, 1.0f), m_progressTime, false, false);
                        m_GOStage = GameOverStage.GO_FADEIN;
                        break;
                    case GameOverStage.GO_FADEIN:
                        FadeInOut.FadeOut(new Color(1.0f, 1.0f, 1.0f, 1.0f), m_progressTime, false);
                        m_GOStage = GameOverStage.GO_FADEOUT;
                        break;
                    // GO_FADEOUT only advances the stage, so qubes break on the frame after the
                    // fade-out has finished.
                    case GameOverStage.GO_FADEOUT:
                        m_GOStage = GameOverStage.GO_QUBEBREAK;
                        break;
                    case GameOverStage.GO_QUBEBREAK:
                        for (int i = 0; i < BasicGameLogic.NUM_OF_COL; i++)
                        {
                            for (int j = 0; j < BasicGameLogic.NUM_OF_ROW; j++)
                            {
                                QubeObject qube = BasicGameLogic.GetQubeByIndex(i, j);
                                if (qube)
                                {                               
                                    qube.DestroyQube();
                                }
                            }
                        }
                        m_Time = 0.0f;
                        m_GOStage = GameOverStage.GO_DONE;
                        break;
                    case GameOverStage.GO_DONE:
                        // With the default m_progressTime of 0.5, the board stays empty for 1.5
                        // seconds before the menu appears. Resetting to GO_READY lets a later
                        // Enable replay the sequence.
                        if (m_Time >= m_progressTime * 3.0f)
                        {
                            BasicGameLogic.ShowGameOverMenu();

                            if (GlobalConfigObject.GetGameMode() == GlobalConfigObject.GameMode.CASHPLAY)
                            {
                                BasicGameLogic.Instance.EndCashplay();
                            }

                            m_GOStage = GameOverStage.GO_READY;
                            m_bEnable = false;
                            m_Time = 0.0f;
                        }
                        break;
                    default:
                        break;
                }
            }           
        }
	}

    public void Enable()
    {
        m_bEnable = true;

        // The sound depends on b_Timeout at the moment Enable runs, not on any later SetTimeOut.
        if (b_Timeout == true)
        {
            SoundSystem.PlaySFX(timeOutSFX);
        }
        else
        {
            SoundSystem.PlaySFX(gameOverSFX);
        }
    }

    public void Disable()
    {
        m_bEnable = false;
    }

    public void SetTimeOut(bool b)
    {
        b_Timeout = b;
    }

    public bool IsGameOverUpdate()
    {
        return m_bEnable;
    }
}

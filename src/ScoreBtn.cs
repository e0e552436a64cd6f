/*
 * Turns a score button into a delayed scene change. Clicking any ScoreBtn collider, or calling
 * TouchedDelay, marks the button touched and starts a fade. After the delay, Update banks the
 * game's cubes and loads the next scene. Enable and Disable decide whether Update reacts at all.
 */
using UnityEngine;

public class ScoreBtn : MonoBehaviour {

    public Camera uiCamera;
    public float m_scoreDelayTime = 1.0f;
    public AudioClip pressSFX;
    
    /// <summary>
    /// Static, so these are shared by every instance and overwritten by each instance's Awake.
    /// </summary>
    static GameObject m_scoreOff;
    static GameObject m_scoreOn;

    float m_fTime;
    bool m_bEnable;
    bool m_bTouched;

    void Awake()
    {
        m_bEnable = false;
        m_bTouched = false;

        m_scoreOff = GameObject.Find("scoreOff_ex2D");
        m_scoreOn = GameObject.Find("scoreOn_ex2D");
    }
	// Use this for initialization
	void Start () 
    {
        m_fTime = 0.0f;
	}
	
	// Update is called once per frame
	void Update () 
    {
        if (m_bEnable)
        {
            if (m_bTouched)
            {
                // Adds the fixed physics step once per rendered frame, so the delay counts frames
                // multiplied by fixedDeltaTime rather than elapsed seconds.
                m_fTime += Time.fixedDeltaTime;
                if (m_fTime > m_scoreDelayTime)
                {
                    // Cubes from this game are doubled when the double flag is 1 and then added to
                    // the stored total: 30 doubled to 60 on a total of 100 sends 160. Zeroing the
                    // game cubes afterwards keeps them from being banked twice.
                    int curPoint = BasicGameLogic.GetGameCubes();
                    if (GlobalConfigObject.GetCubeDouble() == 1)
                    {
                        curPoint *= 2;
                    }

                    int nextPoint = GlobalConfigObject.GetNumCubes() + curPoint;
                    GlobalConfigObject.SetNumCubesToServer(nextPoint);
                    BasicGameLogic.SetGameCubes(0);

                    BasicGameLogic.AllQubeRollBack();

                    // A one-minute game with no Facebook id (the string "Null") goes to the login
                    // scene; every other case loads the leaderboard.
                    if (GlobalConfigObject.GetGameMode() == GlobalConfigObject.GameMode.ONEMIN && GlobalConfigObject.GetFBID() == "Null")
                    {
                        Application.LoadLevel("FacebookLogin");
                    }
                    else if (GlobalConfigObject.GetGameMode() == GlobalConfigObject.GameMode.INFINITY)
                    {
                        Application.LoadLevel("LeaderBoard");
                    }
                    else
                    {
                        Application.LoadLevel("LeaderBoard");
                    }
                    // Restores normal time for the next scene. Clearing m_bEnable makes this block
                    // run only once.
                    Time.timeScale = 1;
                    m_fTime = 0.0f;
                    m_bEnable = false;

                }
            }
            else
            {
                if (Input.GetMouseButtonDown(0))
                {
                    Ray ray = uiCamera.ScreenPointToRay(Input.mousePosition);
                    RaycastHit hit;

                    if (Physics.Raycast(ray, out hit))
                    {
                        // A hit on any ScoreBtn counts, not only on this instance.
                        ScoreBtn btn = hit.collider.GetComponent<ScoreBtn>();
                        if (btn)
                        {
                            m_bTouched = true;
                            m_scoreOff.renderer.enabled = false;
                            m_scoreOn.renderer.enabled = true;
                            FadeInOut.FadeIn(new Color(0.0f, 0.0f, 0.0f, 0.0f), m_scoreDelayTime);
                            SoundSystem.PlaySFX(pressSFX);
                        }
                    }
                }

            }
        }
	}

	public void TouchedDelay(float delay)
	{
        m_bEnable = true;
        Debug.Log("Touched");
        m_bTouched = true;
        m_scoreOff.renderer.enabled = false;
        m_scoreOn.renderer.enabled = false;

		// The fade runs for the full delay, but the scene change comes after half of it: a delay
		// of 2 fades over 2 seconds and banks once the timer passes 1.
		m_scoreDelayTime = delay * 0.5f;
        FadeInOut.FadeIn(new Color(0.0f, 0.0f, 0.0f, 0.0f), delay);
		SoundSystem.PlaySFX(pressSFX);
    }
    public void Enable()
    {
        gameObject.collider.enabled = true;
        m_scoreOff.renderer.enabled = true;
        m_scoreOn.renderer.enabled = false;
        m_bEnable = true;
    }

    public void Disable()
    {
        // Without the collider, the raycast in Update cannot hit the button.
        gameObject.collider.enabled = false;
        m_scoreOff.renderer.enabled = false;
        m_scoreOn.renderer.enabled = false;
        m_bEnable = false;
    }
}

/*
 * Runs the title screen: on load it finds the mode buttons by scene name and may switch to the
 * "Ads" scene, then fades in, starts the title music and enables the menu. Each frame a left click
 * is cast as a ray through uiCamera and matched by collider name against the quit-confirmation
 * buttons. Escape drives a two-step back action: the first press shows Mask and disables the menu,
 * and the second quits. The button fields are static and set only in Awake, so every menu method
 * depends on Awake having found each object.
 */
using UnityEngine;

public class FrontEndLogic : MonoBehaviour {

	public AudioClip titleBGM;
	public Camera uiCamera;
	
	/// <summary>
	/// Shared by all instances and set in Awake by GameObject.Find. If a name is missing from the
	/// scene, the field stays null and the menu methods' GetComponent calls then throw.
	/// </summary>
	private static GameObject m_infinityBtnGUI;
	private static GameObject m_oneMinBtnGUI;
	private static GameObject m_cubeWarBtnGUI;
	private static GameObject m_iAPBtnGUI;
	private static GameObject m_tutorialBtnGUI;
    private static GameObject m_freeBtnGUI;
    private static GameObject m_puzzleBtnGUI;

    /// <summary>
    /// True while the quit mask is shown. BackButton sets it and HideMask clears it.
    /// </summary>
    private bool BackMode = false;
    public GameObject Mask;

    public AudioClip BacktoTitleSFX;
    public float m_fadeTime = 1.0f;

    void Awake()
    {
        m_infinityBtnGUI = GameObject.Find("infinityBtn_Dummy");
        m_oneMinBtnGUI = GameObject.Find("1MinBtn_Dummy");
        m_cubeWarBtnGUI = GameObject.Find("cubeWarBtn_Dummy");
        m_iAPBtnGUI = GameObject.Find("ShopBtn_Dummy");
        m_tutorialBtnGUI = GameObject.Find("tutorialBtn_Dummy");
        m_puzzleBtnGUI = GameObject.Find("puzzleBtn_Dummy");
        m_freeBtnGUI = GameObject.Find("freeBtn_Dummy");

        // The countdown drops by one on each load of this screen. For example, 1 becomes 0, is
        // reset to 4 and the Ads scene loads. 3 becomes 2 and loads nothing, unless BoughtSomthing
        // is false, which also resets the count to 4 and sets that flag.
        GlobalConfigObject.AdCountDown--;
        if (GlobalConfigObject.AdCountDown <= 0)
        {
            GlobalConfigObject.AdCountDown = 4;
            Application.LoadLevel("Ads");
        }
        else if (GlobalConfigObject.BoughtSomthing == false)
        {
            GlobalConfigObject.AdCountDown = 4;
            GlobalConfigObject.BoughtSomthing = true;
            Application.LoadLevel("Ads");
        }

    }

	// Use this for initialization
	void Start () {
        Time.timeScale = 1.0f;
        FadeInOut.FadeOut(Color.black, 1.0f, true);

        Debug.Log("OnFrontPage");
		ShowMainMenu();
		SoundSystem.PlayBGM (titleBGM, true);

        Debug.Log("EndFrontPageStart");

	}
	
	// Update is called once per frame
	void Update () {
        // A click is matched by the name of the nearest collider the uiCamera ray hits, so these
        // two names must stay unique among clickable objects in the scene.
        if (Input.GetMouseButtonDown(0))
        {

            Ray ray = this.uiCamera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit))
            {
                GameObject p_gameObject = hit.collider.gameObject;
                if (p_gameObject.name == ("Btn_No"))
                {
                    // ShowMainMenu reapplies the cash-play rule for the free button and disables
                    // the puzzle button, so the menu returns to its state at Start.
                    ShowMainMenu();
                    HideMask();
                    Debug.Log(p_gameObject.name);
                    SoundSystem.PlaySFX(BacktoTitleSFX);
                }

                
                else if (p_gameObject.name == ("Btn_Yes"))
                {
                    Debug.Log(p_gameObject.name);
                    SoundSystem.PlaySFX(BacktoTitleSFX);
                    Application.Quit();
                }

                
                 
            }
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            BackButton();
            
        }
    } 

    void BackButton()
    {

        // The first press shows the mask and disables the buttons. Any later press while BackMode
        // is true quits, and HideMask is the only way back to the first step.
        if (BackMode == false)
        {
            Mask.SetActive(true);
            DisableMainMenu();
            BackMode = true;
        }

        else
        {
            Application.Quit();
        }
    }
    void HideMask()
    {
        Mask.SetActive(false);
        BackMode = false;
    }

	void DisableMainMenu()
	{
		Debug.Log ("DisableMainMenu");
		m_infinityBtnGUI.GetComponent<InfinityModeBtn>().Disable();
		m_oneMinBtnGUI.GetComponent<OneMinModeBtn>().Disable();
		m_cubeWarBtnGUI.GetComponent<CubeWarModeBtn>().Disable();
		m_iAPBtnGUI.GetComponent<LinkCubeBtn> ().Disable ();
		m_tutorialBtnGUI.GetComponent<TutorialBtn>().Disable();
        m_freeBtnGUI.GetComponent<FreeCubeBtn>().Disable();
	}

	void EnableMainMenu()
	{
		Debug.Log ("EnableMainMenu");
		m_infinityBtnGUI.GetComponent<InfinityModeBtn>().Enable();
		m_oneMinBtnGUI.GetComponent<OneMinModeBtn>().Enable();
		m_cubeWarBtnGUI.GetComponent<CubeWarModeBtn>().Enable();
		m_iAPBtnGUI.GetComponent<LinkCubeBtn> ().Enable ();
		m_tutorialBtnGUI.GetComponent<TutorialBtn>().Enable();
        m_freeBtnGUI.GetComponent<FreeCubeBtn>().Enable();
	}

	void ShowMainMenu()
	{
		Debug.Log ("ShowMainMenu");
        m_infinityBtnGUI.GetComponent<InfinityModeBtn>().Enable();
        m_oneMinBtnGUI.GetComponent<OneMinModeBtn>().Enable();
        m_cubeWarBtnGUI.GetComponent<CubeWarModeBtn>().Enable();
		m_iAPBtnGUI.GetComponent<LinkCubeBtn>().Enable();
		m_tutorialBtnGUI.GetComponent<TutorialBtn>().Enable();

        // The free button is offered only when CashPAgent reports cash play. The puzzle button is
        // disabled in every case.
        if (CashPAgent.Instance.HasCashplay == true)
        {
            m_freeBtnGUI.GetComponent<FreeCubeBtn>().Enable();
        }
        else
        {
            m_freeBtnGUI.GetComponent<FreeCubeBtn>().Disable();
        }
        m_puzzleBtnGUI.GetComponent<PuzzleBtn>().Disable();
    }

	void HideMainMenu()
	{
		Debug.Log ("HideMainMenu");
		m_infinityBtnGUI.GetComponent<InfinityModeBtn>().Disable();
		m_oneMinBtnGUI.GetComponent<OneMinModeBtn>().Disable();
		m_cubeWarBtnGUI.GetComponent<CubeWarModeBtn>().Disable();
		m_tutorialBtnGUI.GetComponent<TutorialBtn>().Disable();
		m_iAPBtnGUI.GetComponent<LinkCubeBtn>().Disable();
        m_freeBtnGUI.GetComponent<FreeCubeBtn>().Disable();
	}

}

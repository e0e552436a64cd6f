/*
 * Runs the screen where the player spends cubes on up to three special cubes. The balance lives in
 * the static m_curNumCubes. Awake seeds it from GlobalConfigObject and Start asks the server
 * object for the latest value. The per-cube buttons change it through IncreaseCubes and
 * DecreaseCubes, and Update shows it every frame. ChangeInfo swaps the info sprite for the chosen
 * cube, moves the cube's large model into the cart row and a small marker beside the text, and
 * schedules BackToDefault five seconds later to restore the prompt. ShowMask and HideMask set
 * Blocked, which the buy buttons check before they accept clicks.
 */
using UnityEngine;
using System.Collections.Generic;

public class BuyCubesLogic : MonoBehaviour {
	public float m_fadeTime = 1.0f;
    public exSprite m_InfoGUI;

    static GameObject m_buyExpCubeGUI;
    static GameObject m_buyLaunCubeGUI;
    static GameObject m_buyTrigCubeGUI;
    static GameObject m_buyDupCubeGUI;
    static GameObject m_buyPowCubeGUI;
    static GameObject m_backBtnGUI;
    static GameObject m_playBtnGUI;

    static GameObject m_numCubesGUI;

    /// <summary>
    /// Static, so the buttons' static IncreaseCubes and DecreaseCubes calls and
    /// UpdateNumCubesToData all work on one balance.
    /// </summary>
    public static int m_curNumCubes;   // num of cubes in data

    public Color startColor;
    public Color targetColor;
    public Texture2D JPMat;

    public exSprite Masq;
    public GameObject Content;
    public AudioClip buycubeBGM;
	public bool Blocked;

    public Camera kamera;

    /// <summary>
    /// ShowMask and HideMask reset it to 0 and Update advances it by half the frame time, so it
    /// reaches 1 two seconds after either call.
    /// </summary>
    float progress;
    public exAtlas A;

    /// <summary>
    /// Large cube models: SetBigCubeIn moves them into the cart row and SetBigCubeOut parks them at
    /// x 600.
    /// </summary>
    public GameObject b_explosionCube;
    public GameObject b_triggerCube;
    public GameObject b_powerCube;
    public GameObject b_freezeCube;
    public GameObject b_bulletTimeCube;
    public GameObject b_dupCube;
    public GameObject b_X2Cube;
    public GameObject b_launchCube;

    /// <summary>
    /// Small markers: SetSmallCuneTo places one beside the info text and ClearSmallCube parks them
    /// all.
    /// </summary>
    public GameObject s_explosionCube;
    public GameObject s_triggerCube;
    public GameObject s_powerCube;
    public GameObject s_freezeCube;
    public GameObject s_bulletTimeCube;
    public GameObject s_dupCube;
    public GameObject s_X2Cube;
    public GameObject s_launchCube;

    /// <summary>
    /// Order matters: a cube's index in this list decides its slot when SetBigCubeOut re-packs the
    /// row.
    /// </summary>
    public List<GameObject> CubesInCart;
    public iAPManagerPortable iAPPortable;
    void Awake()
    {
        m_InfoGUI = GameObject.Find("Info").GetComponent<exSprite>();

        m_backBtnGUI = GameObject.Find("backBtn_Dummy");
        m_playBtnGUI = GameObject.Find("playBtn_Dummy");
        m_numCubesGUI = GameObject.Find("uCubesNum_ex2D");

        
      
        // Seeds the balance locally; Start then asks the server object for the latest value.
        m_curNumCubes = GlobalConfigObject.GetNumCubes();

        if(GlobalConfigObject.GetSysLanguage() == "Japanese")
        {
            Content.GetComponent<exSprite>().SetSprite(A, A.GetIndexByName("Text_NoEnoughCube_JPN"),true);
            Content.GetComponent<exSprite>().Commit();
        }
        // The purchase UI starts inactive; CantAfford calls its ShowUI.
        iAPPortable.gameObject.SetActive(false);
        




    }

	// Use this for initialization



	void Start () {

        iAPPortable.InitiAP();

        // Enables the back and play buttons; the play button's own Start does not enable it.
        ShowBuyCubeMenu();
        GetLatestCubeNum();
        GlobalConfigObject.ClearInfinityContinueStatus();
        // Passes -1, the same call RegetCubesNum makes, before any cube is picked.
        GlobalConfigObject.SetPurchasedCubeID(-1);
        // ID 0 shows the select prompt and schedules BackToDefault in five seconds.
        ChangeInfo(0);

        SoundSystem.PlayBGM(buycubeBGM, true);
    }


    void Update()
    {
        // Rewritten every frame, so any change to the static balance shows on the next frame.
        m_numCubesGUI.GetComponent<exSpriteFont>().text = m_curNumCubes.ToString();
		progress += Time.deltaTime * 0.5f;
    }

	public void ShowMask() {
		Masq.gameObject.SetActive(true);
		Blocked = true;
		progress = 0f;
    }

	public void HideMask() {
		Masq.gameObject.SetActive(false);
		Blocked = false;
		progress = 0f;
    }

    void ShowBuyCubeMenu()
    {
        FadeInOut.FadeOut(new Color(0.0f, 0.0f, 0.0f, 1.0f), m_fadeTime, false);

        m_backBtnGUI.GetComponent<BuyCubeBackBtn>().Enable();
        m_playBtnGUI.GetComponent<BuyCubePlayBtn>().Enable();
    }

    void HideBuyCubeMenu()
    {
        FadeInOut.FadeIn(new Color(0.0f, 0.0f, 0.0f, 1.0f), m_fadeTime, false, false);

        m_backBtnGUI.GetComponent<BuyCubeBackBtn>().Disable();
        m_playBtnGUI.GetComponent<BuyCubePlayBtn>().Disable();
    }

    public int GetNumCubes()
    {
        return m_curNumCubes;
    }

    /// <summary>
    /// When offline, the change is also passed to SetAccumulateCubeNum. The in-memory balance
    /// changes either way: an offline refund of 600 records +600 and adds 600.
    /// </summary>
    public static void IncreaseCubes(int cubes)
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            GlobalConfigObject.SetAccumulateCubeNum(cubes);
        }


        m_curNumCubes += cubes;
    }

    /// <summary>
    /// Mirror of IncreaseCubes: offline it records the negated amount, so spending 1600 records
    /// -1600, then it subtracts from the balance.
    /// </summary>
    public static void DecreaseCubes(int cubes)
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            GlobalConfigObject.SetAccumulateCubeNum(cubes * -1);
        }


        m_curNumCubes -= cubes;
    }
    
    /// <summary>
    /// Pushes the in-memory balance through GlobalConfigObject; the play button calls it just
    /// before leaving the screen.
    /// </summary>
    public static void UpdateNumCubesToData()
    {

            GlobalConfigObject.SetNumCubesToServer(m_curNumCubes);


    }
    public static void GetLatestCubeNum()
    {
        // Looks the server object up by name on each call, so it must exist in the scene.
        GameObject.Find("ktServerMgr_Dummy").GetComponent<KtServer>().GetLatsetCubeNum();
    }
    public void SetLatestCubeNum(int nCubes)
    {
        m_curNumCubes = nCubes;
     }

    /// <summary>
    /// Parks the model at world x 600, drops it from the cart and re-packs the rest into local
    /// slots 205, 0 and -205 in list order. For example, removing the middle cube of A, B, C leaves
    /// A at 205 and moves C to 0.
    /// </summary>
    void SetBigCubeOut(GameObject cube)
    {
        cube.transform.position = new Vector3(600, 0, 0);
        CubesInCart.Remove(cube);
        for(int i = 0 ; i < CubesInCart.Count; i ++)
        {
            CubesInCart[i].transform.localPosition = new Vector3(205 - i * 205, 0, 200);
        }
    }
    /// <summary>
    /// Picks the slot from how many IDs GlobalConfigObject holds. The buttons record the pick
    /// before calling ChangeInfo, so the first pick lands at x 205, the second at 0 and the third
    /// at -205; any other count leaves the zero vector.
    /// </summary>
    void SetBigCubeIn(GameObject cube)
    {
        Vector3 cubePos = new Vector3();
        if(GlobalConfigObject.GetPurchasedCubeID().Count == 1)
            cubePos = new Vector3(205, 0, 200);
        else if (GlobalConfigObject.GetPurchasedCubeID().Count == 2)
            cubePos = new Vector3(0, 0, 200);
        else if (GlobalConfigObject.GetPurchasedCubeID().Count == 3)
                cubePos = new Vector3(-205, 0, 200);
   
       
     

        cube.transform.localPosition = cubePos;
        CubesInCart.Add(cube);

    }
  
    /// <summary>
    /// Deselect form: for IDs 3 to 10 it takes that cube's model out of the cart. When zero is 0,
    /// as the buttons pass, it also restores the select prompt and hides the markers. Unlike the
    /// one-argument form, it leaves any pending BackToDefault in place.
    /// </summary>
    public void ChangeInfo(int zero,int CubeID)
    {
        string langSuffix = "_ENG";
        if(GlobalConfigObject.GetSysLanguage() == "Japanese")
        {
            langSuffix = "_JPN";
        }
        if(CubeID == 3)
        {
            SetBigCubeOut(b_launchCube);

        }
        else if (CubeID == 4)
        {

            SetBigCubeOut(b_triggerCube);
        }
        else if (CubeID == 5)
        {

            SetBigCubeOut(b_explosionCube);
        }
        else if (CubeID == 6)
        {
            SetBigCubeOut(b_powerCube);
        }
        else if (CubeID == 7)
        {
            SetBigCubeOut(b_dupCube);
        }
        else if (CubeID == 8)
        {
            SetBigCubeOut(b_X2Cube);
        }
        else if (CubeID == 9)
        {
            SetBigCubeOut(b_freezeCube);
        }
        else if (CubeID == 10)
        {
            SetBigCubeOut(b_bulletTimeCube);
        }
         if(zero == 0)
         {
             m_InfoGUI.SetSprite(A, A.GetIndexByName("Text_Select3SPCubes"+ langSuffix), true);
             ClearSmallCube();
         }
          m_InfoGUI.Commit();


    }

    public void ChangeInfo(int CubeID)
    {
        // Cancelling first means only the latest selection's five-second timer is left when Invoke
        // runs below.
        CancelInvoke("BackToDefault");

        string langSuffix = "_ENG";
        if (GlobalConfigObject.GetSysLanguage() == "Japanese")
        {
            langSuffix = "_JPN";
        }


        // IDs do not map to text numbers in order (5 uses SPCube-1, 3 uses SPCube-2), so change
        // the branches one at a time.
        if (CubeID == 3)
        {
            m_InfoGUI.SetSprite(A, A.GetIndexByName("Text_SPCube-2" + langSuffix), true);
            SetBigCubeIn(b_launchCube);
            
            // The marker's x comes from the trim width of the text sprite just chosen, so its
            // place follows the length of that text.
            SetSmallCuneTo(s_launchCube, A.elements[A.GetIndexByName("Text_SPCube-2" + langSuffix)].trimRect.width);
        }
        else if (CubeID == 4)
        {
            m_InfoGUI.SetSprite(A, A.GetIndexByName("Text_SPCube-3" + langSuffix), true);
            SetBigCubeIn(b_triggerCube);
            SetSmallCuneTo(s_triggerCube, A.elements[A.GetIndexByName("Text_SPCube-3" + langSuffix)].trimRect.width);
        }
        else if (CubeID == 5)
        {
            m_InfoGUI.SetSprite(A, A.GetIndexByName("Text_SPCube-1" + langSuffix), true);
            SetBigCubeIn(b_explosionCube);
            SetSmallCuneTo(s_explosionCube, A.elements[A.GetIndexByName("Text_SPCube-1" + langSuffix)].trimRect.width);
        }
        else if (CubeID == 7)
        {
            m_InfoGUI.SetSprite(A, A.GetIndexByName("Text_SPCube-6" + langSuffix), true);
            SetBigCubeIn(b_dupCube);
            SetSmallCuneTo(s_dupCube, A.elements[A.GetIndexByName("Text_SPCube-6" + langSuffix)].trimRect.width);
        }
        else if (CubeID == 6)
        {
            m_InfoGUI.SetSprite(A, A.GetIndexByName("Text_SPCube-8" + langSuffix), true);
            SetBigCubeIn(b_powerCube);
            SetSmallCuneTo(s_powerCube, A.elements[A.GetIndexByName("Text_SPCube-8" + langSuffix)].trimRect.width);
        }
        else if (CubeID == 8)
        {
            m_InfoGUI.SetSprite(A, A.GetIndexByName("Text_SPCube-7" + langSuffix), true);
            SetBigCubeIn(b_X2Cube);
            SetSmallCuneTo(s_X2Cube, A.elements[A.GetIndexByName("Text_SPCube-7" + langSuffix)].trimRect.width);
        }
        else if (CubeID == 9)
        {
            m_InfoGUI.SetSprite(A, A.GetIndexByName("Text_SPCube-5" + langSuffix), true);
            SetBigCubeIn(b_freezeCube);
            SetSmallCuneTo(s_freezeCube, A.elements[A.GetIndexByName("Text_SPCube-5" + langSuffix)].trimRect.width);
        }
        else if (CubeID == 10)
        {
            m_InfoGUI.SetSprite(A, A.GetIndexByName("Text_SPCube-4" + langSuffix), true);
            SetBigCubeIn(b_bulletTimeCube);
            SetSmallCuneTo(s_bulletTimeCube, A.elements[A.GetIndexByName("Text_SPCube-4" + langSuffix)].trimRect.width);
        }
        else if (CubeID == 0)
        {

            // ID 0 only resets the text. An ID not listed keeps the current sprite but still
            // reschedules BackToDefault.
            m_InfoGUI.SetSprite(A, A.GetIndexByName("Text_Select3SPCubes" + langSuffix), true);
        }

        Invoke("BackToDefault", 5);
        m_InfoGUI.Commit();
    }
    void BackToDefault()
    {
        string langSuffix = "_ENG";
        if (GlobalConfigObject.GetSysLanguage() == "Japanese")
        {
            langSuffix = "_JPN";
        }

        // With exactly three picks the info switches to the Text_OnlyBuy3SPCubs sprite; any other
        // count shows the select prompt.
        if (GlobalConfigObject.GetPurchasedCubeID().Count!=3)
            m_InfoGUI.SetSprite(A, A.GetIndexByName("Text_Select3SPCubes" + langSuffix), true);

       
        else
            m_InfoGUI.SetSprite(A, A.GetIndexByName("Text_OnlyBuy3SPCubs" + langSuffix), true);
        ClearSmallCube();
        m_InfoGUI.Commit();
    }
    /// <summary>
    /// Hides every marker, then puts this one at local x = width*0.41+40, y -225; a text 400 wide
    /// gives x 204.
    /// </summary>
    void SetSmallCuneTo(GameObject cube, float newX)
    {
        ClearSmallCube();
        newX = newX * 0.41f + 40;
        cube.transform.localPosition = new Vector3(newX, -225, 0); 
    }
    void ClearSmallCube()
    {
        s_explosionCube.transform.localPosition = new Vector3(600, 0, 0);
        s_triggerCube.transform.localPosition = new Vector3(600, 0, 0);
        s_powerCube.transform.localPosition = new Vector3(600, 0, 0);
        s_freezeCube.transform.localPosition = new Vector3(600, 0, 0);
        s_bulletTimeCube.transform.localPosition = new Vector3(600, 0, 0);
        s_dupCube.transform.localPosition = new Vector3(600, 0, 0);
        s_X2Cube.transform.localPosition = new Vector3(600, 0, 0);
        s_launchCube.transform.localPosition = new Vector3(600, 0, 0);
    }
    public void CantAfford()
    {
        iAPPortable.ShowUI();
      }
    public void RegetCubesNum()
    {
        // Resets the selection and reloads the balance from GlobalConfigObject, dropping any
        // in-memory change not yet pushed.
        GlobalConfigObject.SetPurchasedCubeID(-1);
        m_curNumCubes = GlobalConfigObject.GetNumCubes();
    }
    
}

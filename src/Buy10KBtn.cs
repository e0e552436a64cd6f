/*
 * Runs a purchase button for a 10000-cube pack. A click raycast from the UI camera reaches
 * Touched, which checks the network and login state, asks whichever IAP manager is assigned to
 * confirm the item, and briefly shows the pressed sprite. Bought credits the cubes and shows a
 * thanks message once a purchase completes. The pressed and released sprites are static, so every
 * instance shares the pair that the last Awake found.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class Buy10KBtn : MonoBehaviour
{
    public Camera uiCamera;

    public AudioClip pressSFX;

    public List<Material> JPMat;

    /// <summary>
    /// Static, so shared by all instances; each Awake reassigns both by scene object name.
    /// </summary>
    public static GameObject tenKCubeOn_ex2D;
    public static GameObject tenKCubeOff_ex2D;

    public iAPManager Manager;
    public iAPManagerPortable ManagerP;
    public string androidItemID = "iap_new_cubes10k_";

    Color m_invalidColor;
    Color m_validColor;

    public bool DebugMode = false;

    public ThanksMessageObj ThanksMessage;

    float timer = 0f;

    public KtServer KTServer;

    GameObject m_ktServerMgr;

    void Awake()
    {
        m_ktServerMgr = GameObject.Find("ktServerMgr_Dummy");

        uiCamera = GameObject.Find("uiCamera").GetComponent<Camera>();

        KTServer = m_ktServerMgr.GetComponent<KtServer>();

        tenKCubeOn_ex2D = GameObject.Find("10kCubeOn_ex2D");
        tenKCubeOn_ex2D.renderer.enabled = false;

        tenKCubeOff_ex2D = GameObject.Find("10kCubeOff_ex2D");
        tenKCubeOff_ex2D.renderer.enabled = true;

        Debug.Log(tenKCubeOff_ex2D.name);

        // Half-alpha grey marks the released sprite as unselected, and opaque white marks it as
        // selected.
        m_invalidColor = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        m_validColor = new Color(1f, 1f, 1f, 1f);
    }

    // Use this for initialization
    void Start()
    {
        if (GlobalConfigObject.GetSysLanguage() == "Japanese")
        {
            // JPMat needs at least two entries: index 0 for the released sprite and index 1 for
            // the pressed one.
            tenKCubeOff_ex2D.renderer.material = JPMat[0];
            tenKCubeOn_ex2D.renderer.material = JPMat[1];
        }

        Off();
    }

    // Update is called once per frame
    void Update()
    {
        if (FadeInOut.IsFade())
            return;

        // IsInvoking is true while a scheduled Off is pending. This timer is a second route to Off
        // that adds the fixed time step each frame, so with a 0.02 step Off runs after roughly 15
        // or 16 frames.
        if (IsInvoking())
        {
            timer += Time.fixedDeltaTime;

            if (timer > 0.3f)
            {
                Off();
                timer = 0f;
            }
        }

        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = uiCamera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hitObj;
            if (Physics.Raycast(ray, out hitObj))
            {
                // The hit object may be a different button than this one; only colliders carrying
                // this component react.
                Buy10KBtn btn = hitObj.collider.GetComponent<Buy10KBtn>();
                if (btn)
                {
                    btn.Touched();
                }
            }
        }
    }

    public void Touched()
    {
        KTServer.DLString = "Touched\n";

        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Debug.Log("No Net");
            return;
        }

        // Without a server ID no purchase is attempted; login starts and the current scene reloads
        // instead.
        if (String.IsNullOrEmpty(KTServer.ID))
        {
            Debug.Log("ShouldLogin");
            KTServer.Login();

            Application.LoadLevel(Application.loadedLevel);

            return;
        }

        // The full manager is used when assigned; otherwise the portable one must be set.
        if (Manager)
        {
            Manager.BuyConsumableItemConfirm(androidItemID);
        }
        else
        {
            ManagerP.BuyConsumableItemConfirm(androidItemID);
        }

        SoundSystem.PlaySFX(pressSFX);

        On();
        Invoke("Off", 0.3f);

    }

    public void Bought()
    {
        Debug.Log("Buy 10000 Cubes");

        // Adds 10000 to the known count and writes the total to the server.
        GlobalConfigObject.SetNumCubesToServer(GlobalConfigObject.GetNumCubes() + 10000);

        ShowThanksMessage();

        Invoke("Off", 0.3f);

        // Blocks clicks only until the scheduled Off re-enables the collider.
        collider.enabled = false;
    }

    public void ShowThanksMessage()
    {
        ThanksMessage.SetActive(true);
        ThanksMessage.SetContent("IAP_2_Thanks");
    }

    public void On()
    {
        tenKCubeOn_ex2D.renderer.enabled = true;
        tenKCubeOff_ex2D.renderer.enabled = false;
    }

    public void Off()
    {
        tenKCubeOn_ex2D.renderer.enabled = false;
        tenKCubeOff_ex2D.renderer.enabled = true;
        collider.enabled = true;
    }

    public void Vaild()
    {
        tenKCubeOff_ex2D.GetComponent<exSprite>().color = m_validColor;
    }

    public void Invaild()
    {
        tenKCubeOff_ex2D.GetComponent<exSprite>().color = m_invalidColor;
    }

    /// <summary>
    /// Selecting registers this item ID as the manager's current choice and shows the sprite in
    /// full colour; deselecting only greys it.
    /// </summary>
    public void Selected(bool B)
    {
        if (B)
        {
            if (Manager)
            {
                Manager.SetSelectedItemID(androidItemID);
            }
            else
            {
                ManagerP.SetSelectedItemID(androidItemID);
            }

            Vaild();
        }
        else
        {
            Invaild();
        }
    }

    void OnEnable()
    {
        Off(); 
    }
}

/*
 * Turns a click on a UI collider into a purchase-screen action. Each frame, every instance
 * raycasts from the UI camera and calls Touched on the instance that was hit. Touched opens the
 * manager UI and hides the buy mask when Show is set; otherwise it only hides the mask. Scene
 * objects named ktServerMgr_Dummy and uiCamera must exist before Awake runs.
 */
using UnityEngine;

public class iAPPortable_ShowBtn : MonoBehaviour {
	public Camera uiCamera;
	public AudioClip pressSFX;
	public iAPManagerPortable Manager;
	public BuyCubesLogic BCL;
    private Color m_invalidColor;
    private Color m_validColor;
    public bool DebugMode;
    public bool Show;

    public KtServer KTServer;
    private GameObject m_ktServerMgr;

    void Awake()
    {
        m_ktServerMgr = GameObject.Find("ktServerMgr_Dummy");
        uiCamera = GameObject.Find("uiCamera").GetComponent<Camera>();
        KTServer = m_ktServerMgr.GetComponent<KtServer>();

        m_invalidColor = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        m_validColor = new Color(1f, 1f, 1f, 1f);
    }

	// Use this for initialization
	void Start () {		
	}
	
	// Update is called once per frame
	void Update () {
		// While a fade is running, clicks are dropped for that frame.
		if (FadeInOut.IsFade())
			return; // Input locked
		
		if (Input.GetMouseButtonDown(0)) {
			Ray touchRay= uiCamera.ScreenPointToRay(Input.mousePosition);
			RaycastHit hitInfo;
			
			if ( Physics.Raycast( touchRay, out hitInfo ) ) {
				// Every instance runs this raycast, so with several instances in the scene one
				// click calls Touched on the hit button once per instance.
				iAPPortable_ShowBtn handler = hitInfo.collider.GetComponent<iAPPortable_ShowBtn>();
				if( handler ) {
					handler.Touched();
				}
			}
		}
	}

    public void Touched() {
        if (Show)
        {
            Manager.ShowUI();
            BCL.HideMask();
        }
        else
        {
            BCL.HideMask();
        }
    }

    public void Bought()
    {
        
    }

    public void On()
    {
    }

    public void Enable() {
		collider.enabled = true;
	}

	public void Vaild()
	{
		
	}

	public void Invaild()
	{

	}
}

/*
 * Shop button for a consumable item that grants one million cubes. A click is raycast through
 * uiCamera to this component, and Touched asks the IAP manager to confirm the purchase and briefly
 * shows the pressed sprite. Bought runs once the purchase completes: it credits the cubes and
 * shows a thanks message. The idle and pressed sprites are held in static fields, so every
 * instance drives the same pair, and Awake must find them before OnEnable and Start call Off.
 */
using UnityEngine;
using System.Collections.Generic;

public class Buy1MBtn : MonoBehaviour
{
	public Camera uiCamera;
	public AudioClip pressSFX;


	public List<Material> JPMat;
	
	/// <summary>
	/// Static, so all instances share it; the last Awake to run assigns it.
	/// </summary>
	public static GameObject oneMCubeOn_ex2D;
   	public static GameObject oneMCubeOff_ex2D;

   	public string androidItemID = "iap_new_cubes10k_";
	public iAPManager Manager;
	public iAPManagerPortable ManagerP;



	private Color m_invalidColor;
	private Color m_validColor;

	public bool DebugMode = false;

	public ThanksMessageObj ThanksMessage;

	private float timer = 0;

	public KtServer KTServer;
	private GameObject m_ktServerMgr = null;
	
	/// <summary>
	/// Awake runs before OnEnable, which calls Off, so the sprites and the server component are
	/// resolved here and not in Start.
	/// </summary>
	private void Awake()
	{
		m_ktServerMgr = GameObject.Find("ktServerMgr_Dummy");
		uiCamera = GameObject.Find("uiCamera").GetComponent<Camera>();
		KTServer = m_ktServerMgr.GetComponent<KtServer>();
		oneMCubeOn_ex2D = GameObject.Find("1MOn_ex2D");
		oneMCubeOn_ex2D.renderer.enabled = false;
        oneMCubeOff_ex2D = GameObject.Find("1MOff_ex2D");
		oneMCubeOff_ex2D.renderer.enabled = true;
		Debug.Log(oneMCubeOff_ex2D.name);
		m_invalidColor = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		m_validColor = new Color(1f, 1f, 1f, 1f);
	}

	void Start () 
	{
		if(GlobalConfigObject.GetSysLanguage() == "Japanese")
		{
			// JPMat needs at least two entries: index 0 replaces the idle sprite's material and
			// index 1 the pressed one's.
			oneMCubeOff_ex2D.renderer.material = JPMat[0];
			oneMCubeOn_ex2D.renderer.material = JPMat[1];
		}
		Off();
	}

	void Update () 
	{
		if(FadeInOut.IsFade())
		{
			return;
		}	
		// While an Invoke of Off is pending, the timer adds fixedDeltaTime each frame and forces
		// Off once it passes 0.3, then restarts from zero.
		if(IsInvoking())
		{
			timer += Time.fixedDeltaTime;
			if(timer > 0.3f)
			{
				Off();
				timer = 0;
			}
		}
		if ( Input.GetMouseButtonDown( 0 ) )
		{
			Ray ray = uiCamera.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if ( Physics.Raycast( ray, out hit ) )
			{
				Buy1MBtn btn = hit.collider.GetComponent<Buy1MBtn>();
				
				if ( btn )
				{
					btn.Touched();
				}
			}
		}
	}

	public void Touched()
	{
		KTServer.DLString = "Touched\n";
		// With no login ID, no purchase is started; a login is requested and the current level is
		// reloaded instead.
		if(Application.internetReachability != NetworkReachability.NotReachable)
		{
			if(string.IsNullOrEmpty(KTServer.ID))
			{
				Debug.Log("ShouldLogin");
				KTServer.Login();
				Application.LoadLevel(Application.loadedLevel);
			}else{
				if(Manager)
				{
					Manager.BuyConsumableItemConfirm(androidItemID);
				}else{
					ManagerP.BuyConsumableItemConfirm(androidItemID);
				}
				SoundSystem.PlaySFX(pressSFX);
				On();
				Invoke("Off", 0.3f);
			}
		}else{
			Debug.Log("No Net");
		}
	}

	public void Bought()
	{
		Debug.Log("Buy 1000000 Cubes");
		GlobalConfigObject.SetNumCubesToServer(GlobalConfigObject.GetNumCubes() + 1000000);
		ShowThanksMessage();
		Invoke("Off", 0.3f);
		// The collider stays disabled until Off runs, from the pending Invoke, the Update timer or
		// OnEnable.
		collider.enabled = false;
	}


	public void ShowThanksMessage()
	{

		ThanksMessage.SetActive(true);
		ThanksMessage.SetContent("IAP_6_Thanks");
	}

	public void On()
	{
		oneMCubeOn_ex2D.renderer.enabled = true;
		oneMCubeOff_ex2D.renderer.enabled = false;
	}

	public void Off()
	{
		oneMCubeOn_ex2D.renderer.enabled = false;
		oneMCubeOff_ex2D.renderer.enabled = true;
		collider.enabled = true;
	}

	public void Vaild()
	{
		oneMCubeOff_ex2D.GetComponent<exSprite>().color = m_validColor;
	}

	public void Invaild()
	{
		oneMCubeOff_ex2D.GetComponent<exSprite>().color = m_invalidColor;
	}

	public void Selected(bool B)
	{
		if(B)
		{
			if(Manager)
			{
				Manager.SetSelectedItemID(androidItemID);
			}else{
				ManagerP.SetSelectedItemID(androidItemID);
			}
			
			Vaild();
		}else{
			Invaild();
		}
	}

	void OnEnable()
	{
		Off();
	}
}

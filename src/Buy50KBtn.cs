/*
 * Shop button for a consumable cube pack. A click raycast through uiCamera calls Touched, which
 * asks whichever IAP manager is assigned to confirm the item and shows the pressed sprite. Bought
 * credits 100,000 cubes once the purchase completes. The two sprites are static and shared by
 * every instance; they are found in Awake so that OnEnable and Start can call Off.
 */
using UnityEngine;
using System.Collections.Generic;

public class Buy50KBtn : MonoBehaviour
{
	public Camera uiCamera;
	public AudioClip pressSFX;

	public List<Texture> JPMat;
	private static GameObject fiftykCubeOn_ex2D;
   	private static GameObject fiftykCubeOff_ex2D;

   	public string androidItemID = "iap_new_cubes_100k_";
	public iAPManager Manager;
	public iAPManagerPortable ManagerP;


	private Color m_invalidColor;
	private Color m_validColor;

	public exAtlas iAPAtlas;

	public bool DebugMode = false;

	public ThanksMessageObj ThanksMessage;
	private float timer = 0;

	public KtServer KTServer;
	private GameObject m_ktServerMgr = null;

	
	private void Awake()
	{
		m_ktServerMgr = GameObject.Find("ktServerMgr_Dummy");
		uiCamera = GameObject.Find("uiCamera").GetComponent<Camera>();
		KTServer = m_ktServerMgr.GetComponent<KtServer>();
		fiftykCubeOn_ex2D = GameObject.Find("50kCubeOn_ex2D");
		fiftykCubeOn_ex2D.renderer.enabled = false;
        fiftykCubeOff_ex2D = GameObject.Find("50kCubeOff_ex2D");
		fiftykCubeOff_ex2D.renderer.enabled = true;
		m_invalidColor = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		m_validColor = new Color(1f, 1f, 1f, 1f);
	}

	void Start () 
	{
		if(GlobalConfigObject.GetSysLanguage() == "Japanese")
		{
			fiftykCubeOn_ex2D.GetComponent<exSprite>().SetSprite(iAPAtlas,iAPAtlas.GetIndexByName("IAP_4_On_JP"),false);
			fiftykCubeOff_ex2D.GetComponent<exSprite>().SetSprite(iAPAtlas,iAPAtlas.GetIndexByName("IAP_4_Off_JP"),false);
		}
		Off();
	}

	void Update ()
	{
		if(FadeInOut.IsFade())
		{
			return;
		}	
		// While an Invoke of Off is pending, the timer adds fixedDeltaTime each frame and calls
		// Off once it passes 0.3, then resets to zero.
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
				Buy50KBtn btn = hit.collider.GetComponent<Buy50KBtn>();
				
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
		// An empty login ID triggers a login and a level reload; otherwise the purchase is
		// requested.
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
			// Shows the pressed sprite directly instead of calling On, so no thanks message
			// appears and the collider stays enabled while the purchase is pending.
			fiftykCubeOn_ex2D.renderer.enabled = true;
			fiftykCubeOff_ex2D.renderer.enabled = false;
			Invoke("Off", 0.3f);
		}
	}
	public void Bought()
	{
		Debug.Log("Buy 100000 Cubes");

		// Adds 100,000 to the current count; for example, 40,000 becomes 140,000.
		GlobalConfigObject.SetNumCubesToServer(GlobalConfigObject.GetNumCubes() + 100000);
		On();
		Invoke("Off", 0.3f);
	}

	public void On()
	{
		fiftykCubeOn_ex2D.renderer.enabled = true;
		fiftykCubeOff_ex2D.renderer.enabled = false;
		// On also opens the thanks message and disables the collider until Off runs.
		ThanksMessage.SetActive(true);
		ThanksMessage.SetContent("IAP_4_Thanks");
		collider.enabled = false;
	}
	public void Off()
	{
		fiftykCubeOn_ex2D.renderer.enabled = false;
		fiftykCubeOff_ex2D.renderer.enabled = true;
		collider.enabled = true;
	}

	public void Vaild()
	{
		fiftykCubeOff_ex2D.GetComponent<exSprite>().color = m_validColor;
	}

	public void Invaild()
	{
		fiftykCubeOff_ex2D.GetComponent<exSprite>().color = m_invalidColor;
	}

	/// <summary>
	/// When true, this registers the item ID with Manager, or with ManagerP when Manager is
	/// unassigned, and restores full color; when false, it dims the idle sprite.
	/// </summary>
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

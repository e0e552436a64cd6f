/*
 * Shop button for the non-consumable daily pass. A click raycast through uiCamera reaches Touched,
 * which asks iAPManager to confirm the purchase and shows the pressed sprite for 0.3 seconds. The
 * purchase callbacks ConfirmPurchased, SetPurchased and Bought update the cube count, the sprites
 * and the collider. The idle and pressed sprites are found in Start and kept in static fields that
 * every instance shares. Once the purchased flag is set, Off returns early, so the purchased
 * sprite stays visible and the collider stays disabled; only SetDebugMode turns the collider back
 * on.
 */
using UnityEngine;
using System.Collections.Generic;

public class Buy24FreeBtn : MonoBehaviour
{

	public Camera uiCamera;
	public AudioClip pressSFX;

	public List<Texture> JPMat;

	public string androidItemID = "iap_daily_pass";

	private static GameObject dailyPassOn_ex2D;
   	private static GameObject dailyPassOff_ex2D;

	public iAPManager Manager;

	private Color m_invalidColor;
	private Color m_validColor;

	public bool DebugMode = false;

	public ThanksMessageObj ThanksMessage;

	public exAtlas iAPAtlas;

	public KtServer KTServer;
	private GameObject m_ktServerMgr = null;

	/// <summary>
	/// ConfirmPurchased and SetPurchased set this flag and nothing here clears it; it blocks every
	/// later Off.
	/// </summary>
	private bool purchased = false;
	void Start () 
	{
		m_ktServerMgr = GameObject.Find("ktServerMgr_Dummy");
		KTServer = m_ktServerMgr.GetComponent<KtServer>();
		dailyPassOn_ex2D = GameObject.Find("24hrFreeCubeOn_ex2D");
		dailyPassOn_ex2D.renderer.enabled = false;
        dailyPassOff_ex2D = GameObject.Find("24hrFreeCubeOff_ex2D");
		dailyPassOff_ex2D.renderer.enabled = true;
		m_invalidColor = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		m_validColor = new Color(1f, 1f, 1f, 1f);

		if(GlobalConfigObject.GetSysLanguage() == "Japanese")
		{
			// Under a Japanese system language, both sprites are swapped to their Japanese atlas
			// entries, looked up by name.
			dailyPassOn_ex2D.GetComponent<exSprite>().SetSprite(iAPAtlas,iAPAtlas.GetIndexByName("IAP_6_On_JP"),false);
			dailyPassOff_ex2D.GetComponent<exSprite>().SetSprite(iAPAtlas,iAPAtlas.GetIndexByName("IAP_6_Off_JP"),false);
		}
	}
	

	void Update () 
	{
		
		if(FadeInOut.IsFade())
		{
			return;
		}	
		
		if ( Input.GetMouseButtonDown( 0 ) )
		{
			Ray ray = uiCamera.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if ( Physics.Raycast( ray, out hit ) )
			{
				Buy24FreeBtn btn = hit.collider.GetComponent<Buy24FreeBtn>();
				
				if ( btn )
				{
					btn.Touched();
				}
			}
		}
	}


	/// <summary>
	/// Outside the Windows editor, this deactivates the whole object when the account string lacks
	/// "facebook".
	/// </summary>
	void isFBAccount()
	{
		if(Application.platform == RuntimePlatform.WindowsEditor)
		{
			return;
		}
		if(!GlobalConfigObject.GetSysAcc().Contains("facebook"))
		{
			this.gameObject.SetActive(false);
		}
	}

	public void Touched()
	{
		KTServer.DLString = "Touched\n";
		if(Application.internetReachability != NetworkReachability.NotReachable)
		{
			// An empty login ID triggers a login and a level reload instead of a purchase.
			if(string.IsNullOrEmpty(KTServer.ID))
			{
				Debug.Log("ShouldLogin");
				KTServer.Login();
				Application.LoadLevel(Application.loadedLevel);
			}else{
				Manager.BuyNonConsumableItemConfirm(androidItemID);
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

		// Adds 1,000,000 to the current count; for example, 2,500 cubes become 1,002,500.
		GlobalConfigObject.SetNumCubesToServer(GlobalConfigObject.GetNumCubes() + 1000000);

		On();
		Invoke("Off", 0.3f);
	}

	public void ConfirmPurchased()
	{
		purchased = true;
		ThanksMessage.SetActive(true);
		ThanksMessage.SetContent("IAP_6_Thanks");
		// The default purchased sprite is set first and then replaced by the Japanese one when the
		// language is Japanese.
		dailyPassOn_ex2D.GetComponent<exSprite>().SetSprite(iAPAtlas,iAPAtlas.GetIndexByName("IA_6_Purchased"),false);
		if(GlobalConfigObject.GetSysLanguage() == "Japanese")
		{
			dailyPassOn_ex2D.GetComponent<exSprite>().SetSprite(iAPAtlas,iAPAtlas.GetIndexByName("IAP_6_Purchased_JP"),false);
		}
		collider.enabled = false;
	}

	public void On()
	{
		dailyPassOn_ex2D.renderer.enabled = true;
		dailyPassOff_ex2D.renderer.enabled = false;
	}

	public void SetPurchased()
	{
		collider.enabled = false;
		purchased = true;
		dailyPassOn_ex2D.GetComponent<exSprite>().SetSprite(iAPAtlas,iAPAtlas.GetIndexByName("IAP_3_Purchased"),false);
		if(GlobalConfigObject.GetSysLanguage() == "Japanese")
		{
			dailyPassOn_ex2D.GetComponent<exSprite>().SetSprite(iAPAtlas,iAPAtlas.GetIndexByName("IAP_3_Purchased_JP"),false);
		}
	}


	/// <summary>
	/// Turning debug mode on re-enables the collider even after a purchase; turning it off leaves
	/// the collider as it is.
	/// </summary>
	public void SetDebugMode(bool val)
	{
		DebugMode = val;
		if(val)
		{
			collider.enabled = true;
		}
	}

	public void Off()
	{
		if(purchased)return;
		// Restores full color in case Invaild dimmed the idle sprite.
		dailyPassOff_ex2D.GetComponent<exSprite>().color = m_validColor;
		dailyPassOn_ex2D.renderer.enabled = false;
		dailyPassOff_ex2D.renderer.enabled = true;
		collider.enabled = true;
	}

	public void Vaild()
	{
		dailyPassOff_ex2D.GetComponent<exSprite>().color = m_validColor;
	}

	public void Invaild()
	{
		// Half gray at half alpha marks the item as not selected.
		dailyPassOff_ex2D.GetComponent<exSprite>().color = m_invalidColor;
	}

	public void Selected(bool B)
	{
		if(B)
		{
			Manager.SetSelectedItemID(androidItemID);
			Vaild();
		}else{
			Invaild();
		}
	}


}

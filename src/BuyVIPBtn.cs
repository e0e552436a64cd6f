/*
 * Shop button for the non-consumable VIP item. A click raycast through uiCamera reaches Touched,
 * which requests confirmation from iAPManager and shows the pressed sprite for 0.3 seconds. Bought
 * toggles the VIP setting based on whether the pressed sprite is showing; when it enables VIP, it
 * shows the thanks message and locks the button through SetPurchased. The idle and pressed sprites
 * are static fields shared by every instance, and once purchased is true Off does nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class BuyVIPBtn : MonoBehaviour
{

	public Camera uiCamera;
	public AudioClip pressSFX;

	public List<Texture> JPMat;

	public string androidItemID = "iap_vip";

	private static GameObject vipOn_ex2D;
   	private static GameObject vipOff_ex2D;

	public iAPManager Manager;

	private Color m_invalidColor;
	private Color m_validColor;

	public bool DebugMode = false;

	public ThanksMessageObj ThanksMessage;

	public exAtlas iAPAtlas;

	public KtServer KTServer;
	private GameObject m_ktServerMgr = null;

	/// <summary>
	/// Only SetPurchased sets this flag, and nothing here clears it.
	/// </summary>
	private bool purchased = false;
	void Start () 
	{
		m_ktServerMgr = GameObject.Find("ktServerMgr_Dummy");
		KTServer = m_ktServerMgr.GetComponent<KtServer>();
		vipOn_ex2D = GameObject.Find("VIPOn_ex2D");
		vipOn_ex2D.renderer.enabled = false;
        vipOff_ex2D = GameObject.Find("VIPOff_ex2D");
		vipOff_ex2D.renderer.enabled = true;
		if(GlobalConfigObject.GetSysLanguage() == "Japanese")
		{
			vipOn_ex2D.GetComponent<exSprite>().SetSprite(iAPAtlas,iAPAtlas.GetIndexByName("IAP_5_On_JP"),false);
			vipOff_ex2D.GetComponent<exSprite>().SetSprite(iAPAtlas,iAPAtlas.GetIndexByName("IAP_5_Off_JP"),false);
		}
		m_invalidColor = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		m_validColor = new Color(1f, 1f, 1f, 1f);
	}
	// Update is called once per frame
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
				BuyVIPBtn btn = hit.collider.GetComponent<BuyVIPBtn>();
				
				if ( btn )
				{
					btn.Touched();
				}
			}
		}
	}

	/// <summary>
	/// Outside the Windows editor, this deactivates the object when the account string lacks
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
			// With no login ID, the purchase is skipped; a login is requested and the current
			// level is reloaded.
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
		// If the pressed sprite is hidden, VIP is set to 1 and the purchased look is applied and
		// locked. If it is visible, VIP is set to 0 and Off is called, which returns early if the
		// item is already purchased.
		if(!vipOn_ex2D.renderer.enabled)
		{
			GlobalConfigObject.UpdateVIP(1);
			On();
			ConfirmPurchased();
			SetPurchased();
		}else{
			GlobalConfigObject.UpdateVIP(0);
			Off();
		}

	}

	public void SetDebugMode(bool val)
	{
		DebugMode = val;
		if(val)
		{
			collider.enabled = true;
		}
	}

	public void ConfirmPurchased()
	{
		ThanksMessage.SetActive(true);
		ThanksMessage.SetContent("IAP_5_Thanks");
		vipOn_ex2D.GetComponent<exSprite>().SetSprite(iAPAtlas,iAPAtlas.GetIndexByName("IAP_5_Purchased"),false);
		if(GlobalConfigObject.GetSysLanguage() == "Japanese")
		{
			vipOn_ex2D.GetComponent<exSprite>().SetSprite(iAPAtlas,iAPAtlas.GetIndexByName("IAP_5_Purchased_JP"),false);
		}
		collider.enabled = false;
		// Debug mode keeps the button clickable after a purchase by re-enabling the collider at
		// once.
		if(DebugMode)
		{
			collider.enabled = true;
		}
	}

	public void On()
	{
		vipOn_ex2D.renderer.enabled = true;
		vipOff_ex2D.renderer.enabled = false;
	}

	public void Off()
	{
		// This keeps the purchased sprite and the disabled collider in place when the Invoke
		// scheduled in Touched fires after a purchase.
		if(purchased)return;
		vipOff_ex2D.GetComponent<exSprite>().color = m_validColor;
		vipOn_ex2D.renderer.enabled = false;
		vipOff_ex2D.renderer.enabled = true;
		collider.enabled = true;
	}

	/// <summary>
	/// Disables the collider and sets the flag first, then picks the purchased sprite, replacing it
	/// with the Japanese one when the language is Japanese.
	/// </summary>
	public void SetPurchased()
	{
		collider.enabled = false;
		purchased = true;
		vipOn_ex2D.GetComponent<exSprite>().SetSprite(iAPAtlas,iAPAtlas.GetIndexByName("IAP_5_Purchased"),false);
		if(GlobalConfigObject.GetSysLanguage() == "Japanese")
		{
			vipOn_ex2D.GetComponent<exSprite>().SetSprite(iAPAtlas,iAPAtlas.GetIndexByName("IAP_5_Purchased_JP"),false);
		}
	}

	public void Vaild()
	{
		vipOff_ex2D.GetComponent<exSprite>().color = m_validColor;
	}

	public void Invaild()
	{
		vipOff_ex2D.GetComponent<exSprite>().color = m_invalidColor;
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

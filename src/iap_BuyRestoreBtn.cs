/*
 * Drives a confirm button for in-app purchases. Each frame, every instance raycasts a click from
 * the UI camera and calls Touched on the instance that was hit. Touched sends the manager's
 * selected item to the non-consumable confirm for the two listed IDs, and to the consumable
 * confirm for any other ID. Enable, Disable, On and Off swap renderers on two shared scene sprites
 * and toggle the collider. Darken and Lighten tint the off sprite.
 */
using UnityEngine;
		
public class iap_BuyRestoreBtn : MonoBehaviour {
	public Camera uiCamera;
	public AudioClip pressSFX;
	/// <summary>
	/// These are static, so all instances share the sprites found by whichever Awake ran last.
	/// </summary>
	static GameObject m_BuyOff;
	static GameObject m_BuyOn;
	private float m_fTime = 0.0f;
	bool m_bEnable, m_bTouched;
	public iAPManager Manager;
	private Color m_invalidColor;
	private Color m_validColor;
	public float m_backDelayTime = 1.0f;

	void Awake()
	{
		m_BuyOff = GameObject.Find("restore_buyBtnOff");
		m_BuyOn = GameObject.Find("restore_buyBtnOn");
		
		m_bEnable = false;
		m_bTouched = false;
	}
	/// <summary>
	/// The colors must be set before Darken, which reads m_invalidColor.
	/// </summary>
	void Start () {
		m_fTime = 0.0f;
		m_invalidColor = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		m_validColor = new Color(1f, 1f, 1f, 1f);
		Darken();
		m_bEnable = false;
		m_bTouched = false;
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetMouseButtonDown(0)) {
			Ray touchRay= uiCamera.ScreenPointToRay(Input.mousePosition);
			RaycastHit hitInfo;
			
			if ( Physics.Raycast( touchRay, out hitInfo ) ) {
				Debug.Log( hitInfo.collider.gameObject.name );
				iap_BuyRestoreBtn handler = hitInfo.collider.GetComponent<iap_BuyRestoreBtn>();
				if( handler ) {
					handler.Touched();
				}
			}
		}
	}
	
	public void Touched() {
		Debug.Log( "Im WORKING" );
		if (Manager.SelectedItemID == "iap_double_pay2" || Manager.SelectedItemID == "iap_vip2"){
			Manager.BuyNonConsumableItemConfirm(Manager.SelectedItemID);
		}
		else{
			Manager.BuyConsumableItemConfirm( Manager.SelectedItemID );
		}
	}
	
	public void Enable() {
		gameObject.collider.enabled = true;
		m_BuyOff.renderer.enabled = true;
		m_BuyOn.renderer.enabled = false;
		m_bEnable = true;
	}
	
	public void Disable() {
		gameObject.collider.enabled = false;
		m_BuyOff.renderer.enabled = false;
		m_BuyOn.renderer.enabled = false;
		m_bEnable = false;
	}
	
	
	public void On() {
		Debug.Log("On");
		m_BuyOff.renderer.enabled = true;
		m_BuyOn.renderer.enabled = false;
		collider.enabled = true;
	}
	
	public void Off() {
		Debug.Log("Off");
		m_BuyOff.renderer.enabled = false;
		m_BuyOn.renderer.enabled = true;
		collider.enabled = false;
	}

	public void Darken()
	{
		// Only the off sprite is tinted; the on sprite keeps its own color.
		m_BuyOff.GetComponent<exSprite>().color = m_invalidColor;
	}

	public void Lighten()
	{
		m_BuyOff.GetComponent<exSprite>().color = m_validColor;
	}
}

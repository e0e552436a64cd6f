/*
 * Continue button that ignores input until Enable is called. A click whose ray from uiCamera hits
 * a continueBtn shows the pressed sprite and plays pressSFX. In INFINITY game mode, it also asks
 * BCL to show its continue content. Enable and Disable switch the collider and both sprites
 * together, and the sprite references are static, so all instances share them.
 */
using UnityEngine;

public class continueBtn : MonoBehaviour {

	public Camera uiCamera;
	public AudioClip pressSFX;
	public float m_restartDelayTime = 0.3f;
	public BasicGameLogic BCL;
	
	static GameObject m_ContinueOff;
	static GameObject m_ContinueOn;
	private KtServer KTServer;
	
	float m_fTime;
	bool m_bEnable;
	bool m_bTouched;
	
	void Awake() {
		m_bEnable = false;
		m_bTouched = false;
		m_ContinueOff = GameObject.Find ("continueOff_ex2D");
		m_ContinueOn = GameObject.Find ("continueOn_ex2D");
	}
	
	void Start ()
	{
		m_fTime = 0;
		// Find returns null when no object named ktServerMgr_Dummy exists, so the GetComponent
		// call then throws.
		KTServer = GameObject.Find ("ktServerMgr_Dummy").GetComponent< KtServer >();
	}
	
	
	void Update () 
	{
		if (!m_bEnable)
			return;
		
		if (m_bTouched) {
			m_fTime += Time.fixedDeltaTime;
			if( m_fTime > m_restartDelayTime ){
			}
		}	
		else {
			if (Input.GetMouseButtonDown (0)) {
				Ray ray = uiCamera.ScreenPointToRay (Input.mousePosition);
				RaycastHit	hit;
				
				if (Physics.Raycast (ray, out hit)) 
				{
					continueBtn btn = hit.collider.GetComponent<continueBtn>();
					if( btn )
					{
						m_ContinueOff.renderer.enabled = false;
						m_ContinueOn.renderer.enabled = true;
						SoundSystem.PlaySFX( pressSFX );

						if(GlobalConfigObject.GetGameMode() == GlobalConfigObject.GameMode.INFINITY)
						{
							Debug.Log("why");
							BCL.showContinueContent();
							return;
						}
					}
				}
			}	
		}
	}
	
	public void Enable() {
		this.gameObject.collider.enabled = true;
		m_ContinueOff.renderer.enabled = true;
		m_ContinueOn.renderer.enabled = false;
		m_bEnable = true;
	}
	
	public void Disable() {
		this.gameObject.collider.enabled = false;
		m_ContinueOff.renderer.enabled = false;
		m_ContinueOn.renderer.enabled = false;
		m_bEnable = false;
	}

}

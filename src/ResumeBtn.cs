/*
 * Runs the resume button on the pause menu, which is inert until Enable is called. A mouse-down
 * raycast hitting a ResumeBtn collider swaps the sprites and plays pressSFX. After
 * m_resumeDelayTime it unpauses the game logic, hides the pause menu, sets the time scale back to
 * 1 and switches off the PauseBtn on the object named pauseBtn_Dummy.
 */
using UnityEngine;

public class ResumeBtn : MonoBehaviour
{
	public float m_resumeDelayTime = 0.3f;
	public Camera uiCamera;
	public AudioClip pressSFX;

	private static GameObject m_resumeOff;
	private static GameObject m_resumeOn;
	private static GameObject m_pauseBtnObj;
	
	private float m_fTime;
	private bool m_bEnable;
	private bool m_bTouched;
	
    // Use this for initialization
    void Awake()
    {
		m_bEnable = false;
		m_bTouched = false;
		m_resumeOff = GameObject.Find("resumeOff_ex2D");
		m_resumeOn = GameObject.Find("resumeOn_ex2D");
		m_pauseBtnObj = GameObject.Find("pauseBtn_Dummy");
    }

    void Start()
    {
		m_fTime = 0;
    }

    // Update is called once per frame
    void Update()
    {
		if (m_bEnable)
		{		
			if (m_bTouched)
			{	
				m_fTime =  m_fTime + Time.fixedDeltaTime;
				if (m_fTime > m_resumeDelayTime)
				{
					BasicGameLogic.SetPause(false);
					BasicGameLogic.HidePauseMenu();
					Time.timeScale = 1;
					m_pauseBtnObj.GetComponent<PauseBtn>().Off();
					
					// The button stays enabled and resets its touch flag and timer, so it can be
					// pressed again on a later pause. Its sprites stay in the on state until
					// Enable or Disable resets them.
					m_bTouched = false;
					m_fTime = 0;
				}
				return;
			}
	
			if (Input.GetMouseButtonDown(0))
			{
				Ray ray = uiCamera.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit;
				if (Physics.Raycast(ray, out hit))
				{
					ResumeBtn objColl = hit.collider.GetComponent<ResumeBtn>();
					if (objColl)
					{
						m_bTouched = true;
						m_resumeOff.renderer.enabled = false;
						m_resumeOn.renderer.enabled = true;
						SoundSystem.PlaySFX(pressSFX);
					}			
				}	
			}
		}
    }

	public void Enable()
	{
		gameObject.collider.enabled = true;
		m_resumeOff.renderer.enabled = true;
		m_resumeOn.renderer.enabled = false;
		m_bEnable = true;
	}
	
	public void Disable()
	{
		gameObject.collider.enabled = false;
		m_resumeOff.renderer.enabled = false;
		m_resumeOn.renderer.enabled = false;
		m_bEnable = false;
	}
}

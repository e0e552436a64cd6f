/*
 * Runs the quit button, which is armed from Awake. A mouse-down raycast hitting a QuitBtn collider
 * swaps the off and on sprites, starts a fade and plays BacktoTitleSFX. Once m_quitDelayTime has
 * accumulated, this game's cubes are added to the stored total and sent with SetNumCubesToServer.
 * The game cube count is then cleared, cubes are rolled back, the menu level is loaded and the
 * time scale goes back to 1.
 */
using UnityEngine;

public class QuitBtn : MonoBehaviour
{
	public float m_quitDelayTime = 1.0f;
	public Camera uiCamera;
	public AudioClip BacktoTitleSFX;
	public GameObject m_quitOff;
	public GameObject m_quitOn;
	
	private float m_fTime;
	private bool m_bEnable;
	private bool m_bTouched;

    // Use this for initialization
    void Awake()
    {
		m_quitOff = GameObject.Find("quitOff_ex2D");
		m_quitOn = GameObject.Find("quitOn_ex2D");
		m_bEnable = true;
		m_bTouched = false;
    }

    void Start()
    {
		m_fTime = 0;	
		
		//set off button in the beginning
		((exSprite) m_quitOn.GetComponent(typeof(exSprite))).enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
		if (m_bEnable)
		{		
			if (m_bTouched)
			{
				m_fTime =  m_fTime + Time.fixedDeltaTime;
				if (m_fTime > m_quitDelayTime)
				{		
					// The doubling flag must equal exactly 1. For example, 12 cubes with doubling
					// add 24 to the stored total.
					int numCubes = BasicGameLogic.GetGameCubes();
					if(GlobalConfigObject.GetCubeDouble() == 1)
					{
						numCubes *= 2;
					}
					int totalCubes = GlobalConfigObject.GetNumCubes() + numCubes;
					GlobalConfigObject.SetNumCubesToServer(totalCubes);
					//clear score
					BasicGameLogic.SetGameCubes(0);
					BasicGameLogic.AllQubeRollBack();
					
					Application.LoadLevel((int)BasicGameLogic.LEVELS.LEVEL_MENU);
					
					Time.timeScale = 1;
					m_fTime = 0;
					// Disabling stops Update, so the cubes are banked and the level loaded only
					// once.
					m_bEnable = false;
					SoundSystem.StopBGM();
				}
			}
			else
			{		
				if (Input.GetMouseButtonDown(0))
				{
					Ray ray = uiCamera.ScreenPointToRay(Input.mousePosition);
					RaycastHit hit;
					if (Physics.Raycast(ray, out hit))
					{
						QuitBtn objColl = hit.collider.GetComponent<QuitBtn>();
						if (objColl)
						{
							m_bTouched = true;
							m_quitOff.renderer.enabled = false;
							m_quitOn.renderer.enabled = true;
							FadeInOut.FadeIn(new Color(0.0f, 0.0f, 0.0f, 0.0f), m_quitDelayTime, true, false);
							m_bEnable = true;
							SoundSystem.PlaySFX(BacktoTitleSFX);
						}			
					}	
				}
			}
		}
    }

	public void Enable()
	{
		gameObject.collider.enabled = true;
		m_quitOff.renderer.enabled = true;
		m_quitOn.renderer.enabled = false;
		m_bEnable = true;
	}
	
	public void Disable()
	{
		gameObject.collider.enabled = false;
		m_quitOff.renderer.enabled = false;
		m_quitOn.renderer.enabled = false;
		m_bEnable = false;
	}
	
	public void SetCollider(bool isActive)
	{
		collider.enabled = isActive;
	}
}

/*
 * Runs the restart button, which is inert until Enable is called. On a mouse-down raycast hitting
 * a RestartBtn collider it swaps sprites, fades, plays pressSFX and at once banks this game's
 * cubes through KtServer.UpdateCubeNum. After m_restartDelayTime it clears the game cube count,
 * rolls back cubes, writes a leaderboard entry depending on mode, reloads scene index 2 and resets
 * the time scale and music.
 */
using UnityEngine;

public class RestartBtn : MonoBehaviour
{
	public float m_restartDelayTime = 0.3f;
	public Camera uiCamera;
	public AudioClip pressSFX;

	private static GameObject m_restartOff;
	private static GameObject m_restartOn;
	private KtServer KTServer; 
	
	private float m_fTime;
	private bool m_bEnable;
	private bool m_bTouched;
	
    // Use this for initialization
    void Awake()
    {
		m_bEnable = false;
		m_bTouched = false;		
		m_restartOff = GameObject.Find("restartOff_ex2D");
		m_restartOn = GameObject.Find("restartOn_ex2D");
    }

    void Start()
    {
		m_fTime = 0;
		// Needs an object named ktServerMgr_Dummy carrying a KtServer in the scene; the lookup
		// runs once here.
		KTServer = GameObject.Find("ktServerMgr_Dummy").GetComponent<KtServer>(); 
    }

    // Update is called once per frame
    void Update()
    {
		if (m_bEnable)
		{		
			if (m_bTouched)
			{	
				m_fTime =  m_fTime + Time.fixedDeltaTime;
				if (m_fTime > m_restartDelayTime)
				{
					//clear score
					BasicGameLogic.SetGameCubes(0);
					BasicGameLogic.AllQubeRollBack();

					// ONEMIN submits the stored best score, CUBEWAR the current score, PUZZLE and
					// INFINITY nothing. Any other mode loads no scene, but time and music are still reset.
					if (GlobalConfigObject.GetGameMode() == GlobalConfigObject.GameMode.ONEMIN)
					{
						KTServer.WriteFBLeaderBoard(GlobalConfigObject.GetBestScore());
						Application.LoadLevel(2);
					}
					else if (GlobalConfigObject.GetGameMode() == GlobalConfigObject.GameMode.CUBEWAR)
					{
						KTServer.WriteLeaderBoard(BasicGameLogic.GetCurScore());
						Application.LoadLevel(2);
					}
					else if (GlobalConfigObject.GetGameMode() == GlobalConfigObject.GameMode.PUZZLE
						|| GlobalConfigObject.GetGameMode() == GlobalConfigObject.GameMode.INFINITY)
					{
						Application.LoadLevel(2);				
					}
					
					
					Time.timeScale = 1;
					m_fTime = 0;
					// Disabling stops Update, so the leaderboard write and scene load happen once
					// per press.
					m_bEnable = false;
					SoundSystem.StopBGM();
				}
				// Returning here ignores further clicks while the delay runs.
				return;
			}

			if (Input.GetMouseButtonDown(0))
			{
				Ray ray = uiCamera.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit;
				if (Physics.Raycast(ray, out hit))
				{
					RestartBtn objColl = hit.collider.GetComponent<RestartBtn>();
					if (objColl)
					{
						m_bTouched = true;
						m_restartOff.renderer.enabled = false;
						m_restartOn.renderer.enabled = true;
						FadeInOut.FadeIn(new Color(0.0f, 0.0f, 0.0f, 0.0f), m_restartDelayTime, true, false);
						SoundSystem.PlaySFX(pressSFX);
						
						// Cubes are banked on the press, before the delay, whereas QuitBtn banks
						// them after its delay. With doubling flag 1, 8 cubes add 16.
						int numCubes = BasicGameLogic.GetGameCubes();
						if(GlobalConfigObject.GetCubeDouble() == 1)
						{
							numCubes *= 2;
						}
						int totalCubes = GlobalConfigObject.GetNumCubes() + numCubes ;
						GlobalConfigObject.SetNumCubes(totalCubes);
						KTServer.UpdateCubeNum(GlobalConfigObject.GetNumCubes());
					}			
				}	
			}
		}
    }

	public void Enable()
	{
		gameObject.collider.enabled = true;
		m_restartOff.renderer.enabled = true;
		m_restartOn.renderer.enabled = false;
		m_bEnable = true;
	}
	
	public void Disable()
	{
		gameObject.collider.enabled = false;
		m_restartOff.renderer.enabled = false;
		m_restartOn.renderer.enabled = false;
		m_bEnable = false;
	}
}

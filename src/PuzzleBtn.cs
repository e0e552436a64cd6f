/*
 * Runs the button that starts puzzle mode. It stays inert until Enable is called. Start tweens it
 * to y -540 over 3.8 seconds. A mouse-down raycast through uiCamera that hits a PuzzleBtn collider
 * swaps the off sprite for the on sprite, starts a fade and plays pressSFX. Once
 * m_infinityDelayTime has accumulated, the mode is set to PUZZLE and scene index 3 is loaded. The
 * sprite objects are found by name in Awake and held in static fields shared by every instance.
 */
using UnityEngine;

public class PuzzleBtn : MonoBehaviour
{
	public float m_infinityDelayTime = 1.0f;
    public Camera uiCamera;
	public AudioClip pressSFX;

	private static GameObject m_puzzleOff;
	private static GameObject m_puzzleOn;
	
	private float m_fTime;
	private bool m_bEnable;
	private bool m_bTouched;

    // Use this for initialization
    void Awake()
    {
		m_puzzleOff = GameObject.Find("puzzleOff_ex2D");
		m_puzzleOn = GameObject.Find("puzzleOn_ex2D");

		m_bEnable = false;
		m_bTouched = false;
    }

    void Start()
    {
		m_fTime = 0;
		iTween.MoveTo(gameObject, iTween.Hash("y", -540, "time", 3.8f, "easeType", "easeInOutQuad"));
    }

    // Update is called once per frame
    void Update()
    {
		if (m_bEnable)
		{	
			// While a fade runs, the whole update is skipped, so neither clicks nor the delay
			// timer advance.
			if (FadeInOut.IsFade()) return;
			
			if (m_bTouched)
			{	
				m_fTime =  m_fTime + Time.fixedDeltaTime;
				if (m_fTime > m_infinityDelayTime)
				{
					GlobalConfigObject.SetGameMode(GlobalConfigObject.GameMode.PUZZLE);
					Application.LoadLevel(3);
					m_fTime = 0;
					// Clearing m_bEnable stops later updates, so the mode change, scene load and
					// BGM stop happen once per press.
					m_bEnable = false;
					SoundSystem.StopBGM();
				}
				return;
			}
			
			if (Input.GetMouseButtonDown(0))
			{
				Ray ray = uiCamera.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit;
				if (Physics.Raycast(ray, out hit))
				{
					PuzzleBtn objColl = hit.collider.GetComponent<PuzzleBtn>();
					if (objColl)
					{
						m_bTouched = true;
						m_puzzleOff.renderer.enabled = false;
						m_puzzleOn.renderer.enabled = true;
						FadeInOut.FadeIn(new Color(0.0f, 0.0f, 0.0f, 0.0f), m_infinityDelayTime, false, false);
						SoundSystem.PlaySFX(pressSFX);
					}			
				}	
			}
		}
    }

	public void Enable()
	{
		gameObject.collider.enabled = true;
		m_puzzleOff.renderer.enabled = true;
		m_puzzleOn.renderer.enabled = false;
		m_bEnable = true;
	}
	
	public void Disable()
	{
		gameObject.collider.enabled = false;
		m_puzzleOff.renderer.enabled = false;
		m_puzzleOn.renderer.enabled = false;
		m_bEnable = false;
	}
}

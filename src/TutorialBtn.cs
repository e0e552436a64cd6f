/*
 * Tutorial button that stays inert until Enable is called. After that, unless a fade is running, a
 * click whose ray from uiCamera hits a TutorialBtn shows the pressed sprite, starts a fade and
 * plays pressSFX. Once the delay passes, it loads level 12 and stops the music. The sprites are
 * static and found by name, so all instances share them.
 */
using UnityEngine;

public class TutorialBtn : MonoBehaviour 
{
	public Camera uiCamera;
	public AudioClip pressSFX;
	public float m_DelayTime = 0.3f;

	static GameObject m_tutorialOff;
	static GameObject m_tutorialOn;

	float m_fTime;
	bool m_bEnable;
	bool m_bTouched;

	void Awake() {
		m_tutorialOff = GameObject.Find ("tutorialOff_ex2D");
		m_tutorialOn = GameObject.Find ("tutorialOn_ex2D");
		m_bEnable = false;
		m_bTouched = false;
	}

	void Start ()
	{
		m_fTime = 0;
		iTween.MoveTo (gameObject, iTween.Hash ("y", -330, "time", 3.8f, "easeType", "easeInOutQuad"));
	}


	void Update () 
	{
		if (!m_bEnable)
			return;

		if (FadeInOut.IsFade ()) {
			return;
		}

		if (m_bTouched) {
			// The delay adds fixedDeltaTime per rendered frame, so it is counted in frames rather
			// than seconds.
			m_fTime += Time.fixedDeltaTime;	
			if( m_fTime > m_DelayTime ){
				Application.LoadLevel(12);
				m_fTime = 0.0f;
				m_bEnable = false;
				SoundSystem.StopBGM();
			}
		}	
		else {
			if (Input.GetMouseButtonDown (0)) {
				Ray ray = uiCamera.ScreenPointToRay (Input.mousePosition);
				RaycastHit	hit;

				if (Physics.Raycast (ray, out hit)) 
				{
					TutorialBtn btn = hit.collider.GetComponent<TutorialBtn>();
					if( btn )
					{
						m_bTouched = true;
						m_tutorialOff.renderer.enabled = false;
						m_tutorialOn.renderer.enabled = true;
						FadeInOut.FadeIn (new Color(0, 0, 0, 0), m_DelayTime, false, false);
						SoundSystem.PlaySFX( pressSFX );
					}
				}
			}	
		}
	}

	public void Enable() {
		this.gameObject.collider.enabled = true;
		m_tutorialOff.renderer.enabled = true;
		m_tutorialOn.renderer.enabled = false;
		m_bEnable = true;
	}

	public void Disable() {
		this.gameObject.collider.enabled = false;
		m_tutorialOff.renderer.enabled = false;
		m_tutorialOn.renderer.enabled = false;
		m_bEnable = false;
	}
}

/*
 * Runs a menu button that, once enabled, switches to infinity mode. Awake finds the shared off and
 * on images, and Start slides the button upward with iTween. Enable and Disable switch its
 * collider and images. Update does nothing until Enable is called, or while FadeInOut reports a
 * fade. A click whose ray from uiCamera hits the button shows the on image, starts a fade and
 * plays pressSFX. Once the delay passes, Update sets the game mode, loads level 2 and stops the
 * music.
 */
using UnityEngine;


public class InfinityModeBtn : MonoBehaviour 
{
	public	float		m_infinityDelayTime = 1.0f;
	public	Camera		uiCamera;
	public	AudioClip	pressSFX;
	
	/// <summary>
	/// Static, so every instance shares the two images found by name in Awake.
	/// </summary>
	static	GameObject	m_infinityOff;
	static	GameObject	m_infinityOn;
	
			float		m_fTime;
			bool		m_bEnable;
			bool		m_bTouched;
		
	void Awake()
	{
		m_infinityOff = GameObject.Find( "infinityOff_ex2D" );
		m_infinityOn = GameObject.Find( "infinityOn_ex2D" );
		
		m_bEnable = false;
		m_bTouched = false;
	}

	// Use this for initialization
	void Start () 
	{
		m_fTime = 0.0f;
		
		iTween.MoveTo( gameObject, iTween.Hash( "y", 150, "time", 3.0f, "easeType","easeInOutQuad" ) );
	}
	
	// Update is called once per frame
	void Update () 
	{
		if( m_bEnable == false )
			return;
			
		if (FadeInOut.IsFade() == true) {
			return;
		}
		
		if( m_bTouched == true )
		{
			m_fTime += Time.fixedDeltaTime;
			
			// Clearing m_bEnable afterwards stops later frames from loading the level again.
			if( m_fTime > m_infinityDelayTime )
			{
				GlobalConfigObject.SetGameMode( GlobalConfigObject.GameMode.INFINITY );
				
				Application.LoadLevel( 2 );
				
				m_fTime = 0.0f;
				m_bEnable = false;
				
				SoundSystem.StopBGM();
			}
		}else
		{
			if( Input.GetMouseButtonDown(0) )
			{
				Ray ray = uiCamera.ScreenPointToRay( Input.mousePosition );

				RaycastHit hitRaycast;

				if( Physics.Raycast( ray, out hitRaycast ) )
				{			
					// Any collider carrying an InfinityModeBtn counts as a hit, not only this
					// object's collider.
					InfinityModeBtn hitBtn = hitRaycast.collider.GetComponent<InfinityModeBtn>();
					
					if( hitBtn )
					{
						m_bTouched = true;
						
						m_infinityOff.renderer.enabled = false;
						m_infinityOn.renderer.enabled = true;
	
						FadeInOut.FadeIn( new Color(0.0f,0.0f,0.0f,0.0f), m_infinityDelayTime, false, false );
						SoundSystem.PlaySFX(pressSFX);
					}
				}
			}
		}
	}
	
	public void Enable()
	{
		gameObject.collider.enabled = true;
		
		m_infinityOff.renderer.enabled = true;
		m_infinityOn.renderer.enabled = false;
		
		m_bEnable = true;
	}
	
	public void Disable()
	{
		gameObject.collider.enabled = false;
		
		m_infinityOff.renderer.enabled = false;
		m_infinityOn.renderer.enabled = false;
		
		m_bEnable = false;
	}
}

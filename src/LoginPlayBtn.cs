/*
 * A login button shows an off sprite until clicked, then waits and loads the next scene. Awake
 * finds three scene objects by name and stores them, and Start calls Enable, which shows the off
 * sprite and turns the collider on. While enabled and no fade is running, a left click is raycast
 * from uiCamera. A hit on any LoginPlayBtn switches to the on sprite, starts a fade, plays
 * pressSFX and calls Login on the server object. After the delay it loads a scene and stops the
 * background music.
 */
using UnityEngine;

public class LoginPlayBtn : MonoBehaviour 
{
    
    public Camera uiCamera;	
    public AudioClip   pressSFX;

    /// <summary>
    /// These are static, so every LoginPlayBtn instance shares them, and each Awake overwrites
    /// them.
    /// </summary>
    private static GameObject m_loginPlayOff;
    private static GameObject m_loginPlayOn;
    private static GameObject m_ktServerMgr;

    private float m_fTime;
    private bool  m_bEnable;
    private bool  m_bTouched;

    public string GotoTestingScene;
    public float m_loginPlayDelayTime   = 1.0f;


    private void Awake() 
    {
        m_loginPlayOff  = GameObject.Find("LoginPlayOff_ex2D");
        m_loginPlayOn   = GameObject.Find("LoginPlayOn_ex2D");
        m_ktServerMgr    = GameObject.Find("ktServerMgr_Dummy");

        m_bEnable   = false;
        m_bTouched  = false;
    }
    
    private void Start ()
    {
        m_fTime     = 0;
        Enable();
    }
    
    private void Update()
    {
        if ( m_bEnable )
        {
            if ( FadeInOut.IsFade() )
            {
                return;
            }
            
            if ( m_bTouched )
            {
                // This adds the fixed time step once per rendered frame, so with a 0.02 step and a
                // delay of 1.0 it takes about 51 frames.
                m_fTime += Time.fixedDeltaTime;
            
                if ( m_fTime > m_loginPlayDelayTime )
                {                  
		            // An empty name selects the menu level, and any other name loads that scene.
		            if (GotoTestingScene.Length==0)
		            {
		                Application.LoadLevel((int)BasicGameLogic.LEVELS.LEVEL_MENU);
		            }
		            else
		            {
		                Application.LoadLevel(GotoTestingScene);
		            }

                    
                    m_fTime     = 0;
                    // Clearing the flag stops later frames from loading the level again.
                    m_bEnable   = false;

                    SoundSystem.StopBGM();
                }
            }
            else if( Input.GetMouseButtonDown(0) )
            {
                Ray ray = uiCamera.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                if( Physics.Raycast(ray, out hit) )
                {
                    LoginPlayBtn btn = hit.collider.GetComponent<LoginPlayBtn>();
                    if( btn )
                    {
                        m_bTouched  = true;
                        m_loginPlayOff.renderer.enabled = false;
                        m_loginPlayOn.renderer.enabled  = true;
                        FadeInOut.FadeIn(new Color(0,0,0,0), m_loginPlayDelayTime, false, false);
                        SoundSystem.PlaySFX(pressSFX);
                        m_ktServerMgr.GetComponent<KtServer>().Login();
                    }
                }
            }
        }
    }
    
    public void Enable()
    {
        this.gameObject.collider.enabled = true;

        m_loginPlayOff.renderer.enabled     = true;
        m_loginPlayOn.renderer.enabled      = false;
        
        m_bEnable   = true;
    }
    
    public void Disable()
    {
        // With the collider off, the click raycast can no longer hit this button.
        this.gameObject.collider.enabled = false;

        m_loginPlayOff.renderer.enabled     = false;
        m_loginPlayOn.renderer.enabled      = false;
        
        m_bEnable   = false;
    }
}

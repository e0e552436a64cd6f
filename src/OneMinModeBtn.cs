/*
 * A menu button that starts One Minute mode. Enable() makes it touchable. A click whose uiCamera
 * raycast hits any OneMinModeBtn shows the "on" sprite, starts a fade and plays a sound. Once
 * m_oneMinDelayTime has been counted, it sets the mode to ONEMIN, loads level 2 and stops the BGM.
 * The sprite references are static, so every instance shares the objects found by the last Awake.
 */
using UnityEngine;

public class OneMinModeBtn : MonoBehaviour
{
    public Camera uiCamera;
    public AudioClip pressSFX;

    static GameObject m_oneMinOff;
    static GameObject m_oneMinOn;

    private float m_fTime;
    private bool m_bEnable;
    private bool m_bTouched;

    public float m_oneMinDelayTime = 1f;

    void Awake()
    {
        m_oneMinOff = GameObject.Find("1MinOff_ex2D");
        m_oneMinOn = GameObject.Find("1MinOn_ex2D");

        m_bEnable = false;
        m_bTouched = false;
    }

    // Use this for initialization
    void Start ()
    {
        m_fTime = 0;

        // Slides the button to y = 30 over 3.2 seconds; touches are still ignored until Enable()
        // is called.
        iTween.MoveTo(gameObject, iTween.Hash("y", 30, "time", 3.2f, "easeType", "easeInOutQuad"));
	}
	
	// Update is called once per frame
	void Update ()
	{
        if (m_bEnable)
        {
            // While FadeInOut reports a fade in progress, Update returns early, so both touch
            // detection and the delay count started by a touch are suspended.
            if (FadeInOut.IsFade())
            {
                return;
            }

            if (m_bTouched)
            {
                // The delay counts Time.fixedDeltaTime once per rendered frame, so its length
                // depends on frame count: with a fixed step of 0.02 s and a 1 s delay, about 50
                // frames.
                m_fTime += Time.fixedDeltaTime;

                if (m_fTime > m_oneMinDelayTime)
                {
                    GlobalConfigObject.SetGameMode(GlobalConfigObject.GameMode.ONEMIN);
                    Application.LoadLevel(2);
                    m_fTime = 0;
                    // Clearing m_bEnable stops later frames from loading the level again.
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
                        OneMinModeBtn btn = hit.collider.GetComponent<OneMinModeBtn>();

                        // Any collider with a OneMinModeBtn counts as a hit, not only this
                        // object's.
                        if (btn)
                        {
                            m_bTouched = true;

                            m_oneMinOff.renderer.enabled = false;
                            m_oneMinOn.renderer.enabled = true;

                            FadeInOut.FadeIn(new Color(0.0f, 0.0f, 0.0f, 0.0f), m_oneMinDelayTime, false, false);
                            SoundSystem.PlaySFX(pressSFX);
                        }
                    }
                }
            }
        }
    }

    public void Enable()
    {
        gameObject.collider.enabled = true;

        m_oneMinOff.renderer.enabled = true;
        m_oneMinOn.renderer.enabled = false;
        m_bEnable = true;
    }

    /// <summary>
    /// Hides both sprites and turns the collider off so raycasts pass through the button.
    /// </summary>
    public void Disable()
    {
        gameObject.collider.enabled = false;

        m_oneMinOff.renderer.enabled = false;
        m_oneMinOn.renderer.enabled = false;
        m_bEnable = false;
    }
}

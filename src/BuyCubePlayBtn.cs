/*
 * Play button of the cube-buying screen. It works like the back button but handles the touch
 * inline. It does nothing until BuyCubesLogic.ShowBuyCubeMenu calls Enable. After a click lands on
 * it, the sprites swap and a fade and pressSFX start. Once the added-up time exceeds
 * m_playDelayTime, the cube balance goes out through BuyCubesLogic.UpdateNumCubesToData and then
 * level 3 loads.
 */
using UnityEngine;

public class BuyCubePlayBtn : MonoBehaviour {
    public float m_playDelayTime = 1.0f;
    public Camera uiCamera;
    public AudioClip pressSFX;

    private static GameObject m_playOff;
    private static GameObject m_playOn;

    float m_fTime;

    bool m_bEnable;
    bool m_bTouched;

    // Use this for initialization
    void Awake()
    {
        m_playOff = GameObject.Find("playOff_ex2D");
        m_playOn = GameObject.Find("playOn_ex2D");

        m_bEnable = false;
        m_bTouched = false;
    }

    /// <summary>
    /// Unlike the back button, Start does not call Enable, so m_bEnable stays false and Update does
    /// nothing until Enable is called.
    /// </summary>
    void Start()
    {
        m_fTime = 0.0f;
    }

    // Update is called once per frame
    void Update()
    {
        if (m_bEnable)
        {
            if (FadeInOut.IsFade())
                return;

            if (m_bTouched)
            {
                // Counts fixed steps per frame, so the wait is measured in frames rather than real
                // seconds.
                m_fTime += Time.fixedDeltaTime;

                if (m_fTime > m_playDelayTime)
                {
                    // The balance is written before the level load, so changes made on this screen
                    // go out before the screen is left.
                    BuyCubesLogic.UpdateNumCubesToData();
                    Application.LoadLevel(3);

                    m_fTime = 0.0f;

                    m_bEnable = false;

                    SoundSystem.StopBGM();
                }
            }
            else
            {
                if (Input.GetMouseButtonDown(0))
                {
                    Ray ray = uiCamera.ScreenPointToRay(Input.mousePosition);
                    RaycastHit hitInfo;

                    if (Physics.Raycast(ray, out hitInfo))					// hit ui
                    {
                        BuyCubePlayBtn btn = hitInfo.collider.GetComponent<BuyCubePlayBtn>();

                        if (btn)
                        {
                            m_bTouched = true;

                            m_playOff.renderer.enabled = false;
                            m_playOn.renderer.enabled = true;

                            // fade in
                            FadeInOut.FadeIn(new Color(0.0f, 0.0f, 0.0f, 0.0f), m_playDelayTime, false, false);
                            SoundSystem.PlaySFX(pressSFX);

                        }
                    }
                }
            }
        }
    }

    public void Enable()
    {
        this.gameObject.collider.enabled = true;

        m_playOff.renderer.enabled = true;
        m_playOn.renderer.enabled = false;

        m_bEnable = true;
    }

    public void Disable()
    {
        this.gameObject.collider.enabled = false;

        m_playOff.renderer.enabled = false;
        m_playOn.renderer.enabled = false;

        m_bEnable = false;
    }
}

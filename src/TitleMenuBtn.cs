/*
 * Base of the title-menu buttons: a subclass passes a sprite-name prefix, a slide target and a
 * slide time, and supplies Go. On Start the button slides to its y with iTween. A press shows the
 * On sprite, starts a fade and counts time each frame until m_delayTime is passed; then Go runs,
 * the music stops and the button turns itself off.
 */
using UnityEngine;

/// <summary>
/// A title-menu button that works as OneMinModeBtn: it ignores input until Enable() is called,
/// and after a press it waits m_delayTime, then Go() leaves the title.
/// </summary>
public abstract class TitleMenuBtn : MonoBehaviour
{
    public Camera uiCamera;
    public AudioClip pressSFX;

    public float m_delayTime = 1f;

    private GameObject m_off;
    private GameObject m_on;

    private float m_fTime;
    private bool m_bEnable;
    private bool m_bTouched;

    private readonly string m_spriteName;
    private readonly float m_fTargetY;
    private readonly float m_fSlideTime;

    /// <summary>
    /// The sprites are spriteName + "Off_ex2D" and "On_ex2D"; the button slides in to targetY.
    /// </summary>
    protected TitleMenuBtn(string spriteName, float targetY, float slideTime)
    {
        m_spriteName = spriteName;
        m_fTargetY = targetY;
        m_fSlideTime = slideTime;
    }

    protected abstract void Go();

    void Awake()
    {
        // The sprites are looked up by name in Awake, so they must be in the scene before Enable
        // or Disable is called.
        m_off = GameObject.Find(m_spriteName + "Off_ex2D");
        m_on = GameObject.Find(m_spriteName + "On_ex2D");

        m_bEnable = false;
        m_bTouched = false;
    }

    void Start()
    {
        m_fTime = 0;

        iTween.MoveTo(gameObject, iTween.Hash("y", m_fTargetY, "time", m_fSlideTime, "easeType", "easeInOutQuad"));
    }

    void Update()
    {
        if (m_bEnable)
        {
            // While a fade is running, taps are ignored and the press delay does not advance.
            if (FadeInOut.IsFade())
            {
                return;
            }

            if (m_bTouched)
            {
                // Counts a fixed step per frame, not the frame's real length; with a step of 0.02
                // and m_delayTime 1, Go runs after about 50 counted frames.
                m_fTime += Time.fixedDeltaTime;

                if (m_fTime > m_delayTime)
                {
                    Go();
                    m_fTime = 0;
                    // Clearing m_bEnable keeps Go from running again in later frames.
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
                        // Any collider carrying this button's type counts as a press.
                        if (hit.collider.gameObject.GetComponent(GetType()))
                        {
                            m_bTouched = true;

                            m_off.renderer.enabled = false;
                            m_on.renderer.enabled = true;

                            // The fade is given m_delayTime as its length, the same span the
                            // button waits before Go.
                            FadeInOut.FadeIn(new Color(0.0f, 0.0f, 0.0f, 0.0f), m_delayTime, false, false);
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

        m_off.renderer.enabled = true;
        m_on.renderer.enabled = false;
        m_bEnable = true;
    }

    public void Disable()
    {
        gameObject.collider.enabled = false;

        m_off.renderer.enabled = false;
        m_on.renderer.enabled = false;
        m_bEnable = false;
    }
}

using UnityEngine;

/// <summary>
/// Title button for cash play: after a press and m_delayTime, sets CASHPLAY and loads the game (index 3).
/// </summary>
public class FreeCubeBtn : MonoBehaviour
{
    public Camera uiCamera;
    public AudioClip pressSFX;

    static GameObject m_off;
    static GameObject m_on;

    private float m_fTime;
    private bool m_bEnable;
    private bool m_bTouched;

    public float m_delayTime = 1f;

    void Awake()
    {
        m_off = GameObject.Find("freeOff_ex2D");
        m_on = GameObject.Find("freeOn_ex2D");

        m_bEnable = false;
        m_bTouched = false;
    }

    void Start()
    {
        m_fTime = 0;

        iTween.MoveTo(gameObject, iTween.Hash("y", -450, "time", 4.0f, "easeType", "easeInOutQuad"));
    }

    void Update()
    {
        if (m_bEnable)
        {
            if (FadeInOut.IsFade())
            {
                return;
            }

            if (m_bTouched)
            {
                m_fTime += Time.fixedDeltaTime;

                if (m_fTime > m_delayTime)
                {
                    GlobalConfigObject.SetGameMode(GlobalConfigObject.GameMode.CASHPLAY);
                    Application.LoadLevel(3);
                    m_fTime = 0;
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
                        FreeCubeBtn btn = hit.collider.GetComponent<FreeCubeBtn>();

                        if (btn)
                        {
                            m_bTouched = true;

                            m_off.renderer.enabled = false;
                            m_on.renderer.enabled = true;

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

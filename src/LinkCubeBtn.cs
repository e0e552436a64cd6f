using UnityEngine;

/// <summary>
/// Title button for the store: after a press and m_delayTime, loads the "IAP" scene.
/// </summary>
public class LinkCubeBtn : MonoBehaviour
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
        m_off = GameObject.Find("shopOff_ex2D");
        m_on = GameObject.Find("shopOn_ex2D");

        m_bEnable = false;
        m_bTouched = false;
    }

    void Start()
    {
        m_fTime = 0;

        iTween.MoveTo(gameObject, iTween.Hash("y", -210, "time", 3.6f, "easeType", "easeInOutQuad"));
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
                    Application.LoadLevel("IAP");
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
                        LinkCubeBtn btn = hit.collider.GetComponent<LinkCubeBtn>();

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

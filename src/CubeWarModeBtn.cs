using UnityEngine;

/// <summary>
/// Title button for cube war: after a press and m_delayTime, sets CUBEWAR and loads the shop (index 2).
/// </summary>
public class CubeWarModeBtn : MonoBehaviour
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
        m_off = GameObject.Find("cubeWarOff_ex2D");
        m_on = GameObject.Find("cubeWarOn_ex2D");

        m_bEnable = false;
        m_bTouched = false;
    }

    void Start()
    {
        m_fTime = 0;

        iTween.MoveTo(gameObject, iTween.Hash("y", -90, "time", 3.4f, "easeType", "easeInOutQuad"));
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
                    GlobalConfigObject.SetGameMode(GlobalConfigObject.GameMode.CUBEWAR);
                    Application.LoadLevel(2);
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
                        CubeWarModeBtn btn = hit.collider.GetComponent<CubeWarModeBtn>();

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

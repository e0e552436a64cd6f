/*
 * Back button of the cube-buying screen. While it is enabled and no fade is running, a click whose
 * ray from uiCamera hits a collider carrying this component calls Touched, which lights the on
 * sprite, calls FadeInOut.FadeIn and plays pressSFX. Update then adds up time and, once the total
 * passes m_backDelayTime, loads the menu level, stops the music and turns itself off. Start
 * enables the button itself.
 */
using UnityEngine;

public class BuyCubeBackBtn : MonoBehaviour {
	public float m_backDelayTime = 1.0f;
    public Camera uiCamera;
    public AudioClip pressSFX;

    /// <summary>
    /// Static, so every instance shares one pair of sprites; Awake finds them so that Enable in
    /// Start can reach their renderers.
    /// </summary>
    private static GameObject m_backOff;
    private static GameObject m_backOn;

    float m_fTime;

    bool m_bEnable;
    bool m_bTouched;

	// Use this for initialization

    void Awake()
    {
        m_backOff = GameObject.Find("backOff_ex2D");
        m_backOn = GameObject.Find("backOn_ex2D");

        m_bEnable = false;
        m_bTouched = false;
    }

	void Start () {
        m_fTime = 0.0f;

        Enable();
    }
	
	// Update is called once per frame
	void Update () {

        if (m_bEnable)
        {
            if (FadeInOut.IsFade())
                return;

            if (m_bTouched)
            {
                // Adds the fixed step each frame, not the real frame time: with a 0.02 step and a
                // 1.0 delay the level loads after roughly 50 Update calls.
                m_fTime += Time.fixedDeltaTime;

                if (m_fTime > m_backDelayTime)
                {
                    Application.LoadLevel((int)BasicGameLogic.LEVELS.LEVEL_MENU);

                    m_fTime = 0.0f;

                    // Clearing the gate stops Update from loading the level again on later frames.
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
                        BuyCubeBackBtn btn = hitInfo.collider.GetComponent<BuyCubeBackBtn>();

                        if (btn)
                            Touched();
                    }
                }
            }
        }
	}


    public void Touched()
    {
        m_bTouched = true;

        m_backOff.renderer.enabled = false;
        m_backOn.renderer.enabled = true;

        // fade in
		FadeInOut.FadeIn(new Color(0.0f, 0.0f, 0.0f, 0.0f), m_backDelayTime, false, false);
        SoundSystem.PlaySFX(pressSFX);
    }

    public void Enable()
    {
        this.gameObject.collider.enabled = true;

        m_backOff.renderer.enabled = true;
        m_backOn.renderer.enabled = false;

        m_bEnable = true;
    }

    public void Disable()
    {
        this.gameObject.collider.enabled = false;

        m_backOff.renderer.enabled = false;
        m_backOn.renderer.enabled = false;

        m_bEnable = false;
    }


}

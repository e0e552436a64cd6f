using UnityEngine;

/// <summary>
/// Shows the name of the special cube just tapped for m_showTime seconds.
/// </summary>
public class SpecialCubeHint : MonoBehaviour
{
    public float m_showTime = 1.5f;

    private exSpriteFont m_font;
    private float m_fTime;

    void Awake()
    {
        m_font = GetComponent<exSpriteFont>();
        m_font.enabled = false;
    }

    void Update()
    {
        if (m_fTime > 0)
        {
            m_fTime -= Time.deltaTime;
            if (m_fTime <= 0)
            {
                m_font.enabled = false;
            }
        }
    }

    /// <summary>
    /// Despite its name it sets the text; a new name restarts the time.
    /// </summary>
    public void GetSpeccialCubeName(string name)
    {
        m_font.text = name;
        m_font.enabled = true;
        m_fTime = m_showTime;
    }
}

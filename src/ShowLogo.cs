using UnityEngine;

/// <summary>
/// Shows the logo for the first m_showTime seconds, then removes itself.
/// </summary>
public class ShowLogo : MonoBehaviour
{
    public float m_showTime = 2.0f;

    private float m_fTime;

    void Update()
    {
        m_fTime += Time.deltaTime;
        if (m_fTime >= m_showTime)
        {
            Destroy(this);
        }
    }

    void OnGUI()
    {
        GUI.Label(new Rect(0, 0, Screen.width, Screen.height), "LOGO");
    }
}

using UnityEngine;

/// <summary>
/// A special cube whose colour steps through the normal colours every m_fSwitchTime seconds,
/// shown with that colour's material from the cube's g_QubeMat.
/// </summary>
public abstract class ColourSwitchQube : MonoBehaviour
{
    public float m_fSwitchTime = 1.0f;

    protected int m_curID;
    private float m_fTime;

    void Start()
    {
        ShowColour();
    }

    void Update()
    {
        m_fTime += Time.deltaTime;
        if (m_fTime >= m_fSwitchTime)
        {
            m_fTime = 0;
            m_curID = (m_curID + 1) % BasicGameLogic.TYPES_OF_NORMAL_QUBE;
            ShowColour();
        }
    }

    void ShowColour()
    {
        renderer.material = GetComponent<QubeObject>().g_QubeMat[m_curID * 2];
    }
}

using UnityEngine;

/// <summary>
/// Trigger cube: its colour steps through the normal colours every m_fSwitchTime seconds, and a
/// tap collects every idle cube of the colour it shows.
/// </summary>
public class DiamondQubeObject : MonoBehaviour
{
    public float m_fSwitchTime = 1.0f;

    private int m_curDiamondID;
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
            m_curDiamondID = (m_curDiamondID + 1) % BasicGameLogic.TYPES_OF_NORMAL_QUBE;
            ShowColour();
        }
    }

    void ShowColour()
    {
        renderer.material = GetComponent<QubeObject>().g_QubeMat[m_curDiamondID * 2];
    }

    public int GetCurDiamondID()
    {
        return m_curDiamondID;
    }
}

using UnityEngine;

/// <summary>
/// Duplicate cube: its colour steps through the normal colours every m_fSwitchTime seconds, and a
/// tap recolours every idle normal cube to the colour it shows.
/// </summary>
public class DuplicateQubeObject : MonoBehaviour
{
    public float m_fSwitchTime = 1.0f;

    private int m_curDuplicateID;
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
            m_curDuplicateID = (m_curDuplicateID + 1) % BasicGameLogic.TYPES_OF_NORMAL_QUBE;
            ShowColour();
        }
    }

    void ShowColour()
    {
        renderer.material = GetComponent<QubeObject>().g_QubeMat[m_curDuplicateID * 2];
    }

    public int GetCurDuplicateID()
    {
        return m_curDuplicateID;
    }
}

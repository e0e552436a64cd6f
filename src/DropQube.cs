using UnityEngine;

/// <summary>
/// Moves a dropping cube down to its cell. The speed grows with the game's drop speed and with
/// speed-up, and counts scaled time, so it stops while the game is paused.
/// </summary>
public class DropQube : MonoBehaviour
{
    /// <summary>
    /// Units per second before the game's drop speed and speed-up are applied.
    /// </summary>
    [SerializeField]
    public float m_fDropSpeed;

    private QubeObject m_qubeObject;
    private bool m_bEnable;

    void Awake()
    {
        m_qubeObject = GetComponent<QubeObject>();
    }

    void Update()
    {
        if (!m_bEnable)
            return;

        float speed = m_fDropSpeed * (1 + BasicGameLogic.curDropSpeed);
        if (BasicGameLogic.IsSpeedUp())
        {
            speed *= BasicGameLogic.GetSpeedUpValue();
        }

        // The cube lands on its cell's target y and never passes it.
        Vector3 pos = transform.position;
        pos.y -= speed * Time.deltaTime;
        if (pos.y <= m_qubeObject.m_qubeTableInfo.y_target)
        {
            pos.y = m_qubeObject.m_qubeTableInfo.y_target;
            transform.position = pos;
            m_qubeObject.StopDrop();
            return;
        }
        transform.position = pos;
    }

    public void Enable()
    {
        m_bEnable = true;
    }

    public void Disable()
    {
        m_bEnable = false;
    }

    public bool IsEnabled()
    {
        return m_bEnable;
    }
}

/*
 * Briefly pulses its object's scale, growing it and then shrinking it back over m_swayTime
 * seconds, after which it restores the original scale and removes this component.
 */
using UnityEngine;

public class ObjectSway : MonoBehaviour
{
    private Vector3 m_origScale;
    private Vector3 m_curScale;
    private float m_Time;
    private float m_halfSwayTime;

    public float m_swayTime = 0.2f;
    public float m_swaySize = 0.5f;

    // Use this for initialization
    void Start ()
    {
        m_origScale = gameObject.transform.localScale;
        m_halfSwayTime = m_swayTime / 2.0f;
    }

    // Update is called once per frame
    void Update ()
	{
        // When Time.timeScale is 0, deltaTime is 0, so the sway freezes while the game is paused.
        if (Time.deltaTime <= 0)
            return;

        m_Time += Time.deltaTime;

        if (m_Time < m_halfSwayTime)
        {
            m_curScale = m_origScale * (1 + m_swaySize * (m_Time / m_halfSwayTime));
        }
        else
        {
            // With the defaults (swayTime 0.2, half 0.1, size 0.5), t=0.05 gives 1.25×, t=0.1
            // gives 1.5×, t=0.15 gives 1.25× and t=0.2 gives 1.0×.
            m_curScale = m_origScale * (1.5f - m_swaySize * ((m_Time - m_halfSwayTime) / m_halfSwayTime));
        }

        transform.localScale = m_curScale;

        if (m_Time > m_swayTime)
        {
            transform.localScale = m_origScale;

            // Destroys only this component, not the game object, so the sway runs once and the
            // object stays.
            Destroy(this);
        }
    }
}

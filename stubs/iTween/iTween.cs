// Stand-in for the iTween animation plug-in. Not the real plug-in: only MoveTo on "y", with
// "time" and "easeType" (easeInOutQuad; any other name is linear).
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// A running tween on its object; it removes itself when done.
/// </summary>
public class iTween : MonoBehaviour
{
    float m_from, m_to, m_time, m_elapsed;
    bool m_quad;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable h = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            h[args[i]] = args[i + 1];
        }
        return h;
    }

    /// <summary>
    /// Moves target's world position.y to args["y"] over args["time"] seconds of scaled time.
    /// </summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        iTween t = target.AddComponent<iTween>();
        t.m_to = Convert.ToSingle(args["y"]);
        t.m_time = Convert.ToSingle(args["time"]);
        t.m_quad = "easeInOutQuad".Equals(args["easeType"]);
    }

    void Start()
    {
        m_from = transform.position.y;
    }

    void Update()
    {
        m_elapsed += Time.deltaTime;
        float t = m_elapsed >= m_time ? 1 : m_elapsed / m_time;
        if (m_quad) t = t < 0.5f ? 2 * t * t : -1 + (4 - 2 * t) * t;
        Vector3 p = transform.position;
        p.y = m_from + (m_to - m_from) * t;
        transform.position = p;
        if (m_elapsed >= m_time) Destroy(this);
    }
}

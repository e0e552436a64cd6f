using UnityEngine;

/// <summary>
/// Holds no state or behaviour; it only marks the object it is attached to.
/// </summary>
public class RCGameUI : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}

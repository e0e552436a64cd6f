using UnityEngine;

/// <summary>
/// Speed-up toggle of the game HUD: a tap switches faster spawning and dropping on or off, and the
/// On sprite shows while it is on.
/// </summary>
public class SpeedUpBtn : MonoBehaviour
{
    public Camera uiCamera;
    public AudioClip pressSFX;

    /// <summary>
    /// Static, so Enable and Disable on any instance drive the same two sprites.
    /// </summary>
    static GameObject m_speedUpOff;
    static GameObject m_speedUpOn;

    void Awake()
    {
        m_speedUpOff = GameObject.Find("speedUpOff_ex2D");
        m_speedUpOn = GameObject.Find("speedUpOn_ex2D");
        // Hidden until BasicGameLogic enables it for the modes that have speed-up.
        Disable();
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = uiCamera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit))
            {
                if (hit.collider.gameObject == gameObject)
                {
                    Touched();
                }
            }
        }
    }

    public void Touched()
    {
        // After game over, speed-up can no longer be toggled.
        if (BasicGameLogic.IsGameOver())
            return;

        BasicGameLogic.SetSpeedUp(!BasicGameLogic.IsSpeedUp());
        Enable();
        SoundSystem.PlaySFX(pressSFX);
    }

    /// <summary>
    /// Enable and Disable switch the collider with the sprites, so a disabled button cannot be hit.
    /// </summary>
    public void Enable()
    {
        collider.enabled = true;
        m_speedUpOn.renderer.enabled = BasicGameLogic.IsSpeedUp();
        m_speedUpOff.renderer.enabled = !BasicGameLogic.IsSpeedUp();
    }

    public void Disable()
    {
        collider.enabled = false;
        m_speedUpOn.renderer.enabled = false;
        m_speedUpOff.renderer.enabled = false;
    }
}

/*
 * Toggles pause on and off, either when a click's uiCamera raycast hits a PauseBtn or when Escape
 * is pressed. It swaps the pauseOn/pauseOff sprites and shows or hides the pause menu through
 * BasicGameLogic.
 */
using UnityEngine;

public class PauseBtn : MonoBehaviour {

    public Camera uiCamera;
    public AudioClip pressSFX;

    /// <summary>
    /// Static sprite objects, looked up by name in Start and shared by all PauseBtn instances.
    /// </summary>
    static GameObject m_pauseOn;
    static GameObject m_pauseOff;

	// Use this for initialization
	void Start () {
        m_pauseOn = GameObject.Find("pauseOn_ex2D");
        m_pauseOn.renderer.enabled = false;
        m_pauseOff = GameObject.Find("pauseOff_ex2D");
        m_pauseOff.renderer.enabled = true;
    }
	
	// Update is called once per frame
	void Update () {
        if(Input.GetMouseButtonDown(0)){
            Ray ray = uiCamera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit))
            {
                PauseBtn btn = hit.collider.GetComponent<PauseBtn>();
                if (btn)
                {
                    // Calls Touched on the PauseBtn that was hit, which may be a different
                    // instance from the one running this Update.
                    btn.Touched();
                }
            }
        }
		
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Touched();
		}
	}

    public void Touched()
    {
        // Once the game is over, neither clicks nor Escape change the pause state and no sound
        // plays.
        if (BasicGameLogic.IsGameOver())
            return;

        if (!BasicGameLogic.IsPauseGame())
        { 
            On();

            BasicGameLogic.SetPause(true);
            BasicGameLogic.ShowPauseMenu();
        }
        else
        {
            Off();

            // Only the resume path sets Time.timeScale in this class; pausing leaves it to
            // BasicGameLogic.SetPause.
            Time.timeScale = 1;
            BasicGameLogic.SetPause(false);
            BasicGameLogic.HidePauseMenu();
        }

        SoundSystem.PlaySFX(pressSFX);
    }

    public void On(){
        m_pauseOn.renderer.enabled = true;
        m_pauseOff.renderer.enabled = false;
    }

    public void Off(){
        m_pauseOn.renderer.enabled = false;
        m_pauseOff.renderer.enabled = true;
    }
}

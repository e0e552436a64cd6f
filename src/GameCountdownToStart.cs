/*
 * Shows a three-step countdown before play starts. Start builds the tip sprite names, hides the
 * countdown sprites and tips, shows the message mask and begins a fade-out. Update waits until no
 * fade is running, the game is unpaused and not yet ready, and CorrectLaunch is true. It then
 * counts m_fTime down from 3 seconds, showing "03", "02" and "01" with a sound each, then hides
 * everything and calls BasicGameLogic.SetGameReady.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameCountdownToStart : MonoBehaviour {
	
	private static GameObject m_TitleCD_01;
	private static GameObject m_TitleCD_02;
	private static GameObject m_TitleCD_03;

    private static GameObject m_tips;

    private static GameObject m_msgMask;

    public AudioClip gameStartSFX;

    /// <summary>
    /// Seconds left in the countdown. Start sets it to 3, and it drops only while the Update guard
    /// holds, so time spent paused or fading does not count.
    /// </summary>
    private float m_fTime;

    public float m_fadeTime = 1.0f;

    public exAtlas Atlas;

    /// <summary>
    /// The countdown does not advance while this is false.
    /// </summary>
    public bool CorrectLaunch = false;
    public List<string> TipsName = new List<string>
    {
        "Tips_01",
        "Tips_02",
        "Tips_03"
    };

	void Start () {

        // Rewrites each entry from its position as a two-digit number: index 0 becomes "Tips_01"
        // and index 9 would become "Tips_10". The list's count, not its contents, decides which
        // names exist.
        for (int i=0;i<TipsName.Count;i++)
        {
            string tipNumber = (i+1).ToString();
            if (tipNumber.Length == 1)
            {
                TipsName[i] = "Tips_0" + tipNumber;
            }
            else
            {
                TipsName[i] = "Tips_" + tipNumber;
            }
        }
		
		m_TitleCD_01 = GameObject.Find("countdown_01_ex2D");
		m_TitleCD_01.renderer.enabled = false;
		
		m_TitleCD_02 = GameObject.Find ("countdown_02_ex2D");
		m_TitleCD_02.renderer.enabled = false;
		
		m_TitleCD_03 = GameObject.Find ("countdown_03_ex2D");
		m_TitleCD_03.renderer.enabled = false;

        m_tips = GameObject.Find("tips");
        m_tips.renderer.enabled = false;

        // In Japanese the tips sprite is first set to the atlas entry "Text_TouchToLaunch_JPN".
        // Its renderer stays hidden, and the first countdown step replaces the sprite.
        if (GlobalConfigObject.GetSysLanguage() == "Japanese")
        {
            exSprite tempSprite = m_tips.GetComponent<exSprite>();
            tempSprite.SetSprite(Atlas, Atlas.GetIndexByName("Text_TouchToLaunch_JPN"), false);
        }

        m_msgMask = GameObject.Find("messageMask_ex2D");
        m_msgMask.renderer.enabled = true;
        m_fTime = 3.0f;
        FadeInOut.FadeOut(new Color(0.0f, 0.0f, 0.0f, 1.0f), m_fadeTime, true);
	}
	
	void Update () {

        if (FadeInOut.IsFade() == true)
        {
            return;
        }

		if (BasicGameLogic.IsPauseGame())
		{
			return;	
		}

        if (BasicGameLogic.IsGameReady() == false && CorrectLaunch == true)
        {
            m_fTime -= Time.deltaTime;
            
            // Each branch acts only while its sprite is still hidden, so its sound and setup run
            // once per step, not every frame. For example, m_fTime 2.4 shows "03", 1.7 switches to
            // "02" and 0.3 to "01".
            if (m_fTime >= 2.0f)
            {
                if (m_TitleCD_03.renderer.enabled == false)
                {
                    m_TitleCD_01.renderer.enabled = false;
                    m_TitleCD_02.renderer.enabled = false;
                    m_TitleCD_03.renderer.enabled = true;
					m_TitleCD_03.audio.Play();

                    exSprite tempSprite = m_tips.GetComponent<exSprite>();

                    if (GlobalConfigObject.GetSysLanguage() == "Japanese")
                    {
                        for(int i=0; i<TipsName.Count;i++)
                        {
                            TipsName[i] = TipsName[i] + "_JP";
                        }
                    }

                    // Random.Range with int bounds excludes the upper bound, so any index from 0
                    // to Count-1 can be picked.
                    int tempRanIndex = Random.Range(0, TipsName.Count);
                    Debug.Log(tempRanIndex);
                    Debug.Log(Atlas.GetIndexByName(TipsName[tempRanIndex]));
                    tempSprite.SetSprite(Atlas, Atlas.GetIndexByName(TipsName[tempRanIndex]), false);
                    m_tips.renderer.enabled = true;
                }
            }
            else if (m_fTime >= 1.0f)
            {
                if (m_TitleCD_02.renderer.enabled == false)
                {
                    m_TitleCD_01.renderer.enabled = false;
                    m_TitleCD_02.renderer.enabled = true;
                    m_TitleCD_03.renderer.enabled = false;
                    m_TitleCD_02.audio.Play();
                }
            }
			else if (m_fTime >= 0.0f)
            {
                if (m_TitleCD_01.renderer.enabled == false)
                {
                    m_TitleCD_01.renderer.enabled = true;
                    m_TitleCD_02.renderer.enabled = false;
                    m_TitleCD_03.renderer.enabled = false;
                    m_TitleCD_01.audio.Play();
                }
			}
			else
			{
                // Below zero the countdown ends: the sprites, tips and mask are hidden, the game
                // is marked ready and the start sound plays.
                m_TitleCD_01.renderer.enabled = false;
                m_TitleCD_02.renderer.enabled = false;
                m_TitleCD_03.renderer.enabled = false;

                m_tips.renderer.enabled = false;


                m_msgMask = GameObject.Find("messageMask_ex2D");
                m_msgMask.renderer.enabled = false;
				
				BasicGameLogic.SetGameReady();
                SoundSystem.PlaySFX(gameStartSFX);
			}
        }
	}
}

using UnityEngine;

/// <summary>
/// One music channel and one effects channel, both AudioSources on a kept object made on first use.
/// Nothing here depends on timeScale, so it also plays while the game is paused.
/// </summary>
public static class SoundSystem
{
    private static GameObject m_soundObj;
    private static AudioSource m_bgm;
    private static AudioSource m_sfx;

    private static void Init()
    {
        if (m_soundObj)
            return;

        m_soundObj = new GameObject("SoundSystem");
        Object.DontDestroyOnLoad(m_soundObj);
        m_bgm = m_soundObj.AddComponent<AudioSource>();
        m_sfx = m_soundObj.AddComponent<AudioSource>();
    }

    public static void PlaySFX(AudioClip clip)
    {
        Init();
        m_sfx.clip = clip;
        m_sfx.loop = false;
        m_sfx.Play();
    }

    /// <summary>
    /// Replaces the music; a null clip leaves it stopped.
    /// </summary>
    public static void PlayBGM(AudioClip clip, bool loop)
    {
        Init();
        m_bgm.Stop();
        m_bgm.clip = clip;
        m_bgm.loop = loop;
        if (clip)
            m_bgm.Play();
    }

    public static void StopBGM()
    {
        Init();
        m_bgm.Stop();
    }
}

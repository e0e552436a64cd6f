using UnityEngine;

/// <summary>
/// The ad scene: asks Chartboost for an interstitial and returns to the title once it is presented,
/// or by itself after m_waitTime seconds.
/// </summary>
public class AdsLogic : MonoBehaviour
{
    const string Location = "Default";
    public float m_waitTime = 3.0f;

    private bool m_bGone;

    void Start()
    {
        ChartboostAd.Instance().CacheInterstitial(Location);
        ChartboostAd.Instance().ShowInterstitial(Location);
        Invoke("GotoFrontEnd", m_waitTime);
    }

    public void GotoFrontEnd()
    {
        if (m_bGone)
            return;

        m_bGone = true;
        Application.LoadLevel((int)BasicGameLogic.LEVELS.LEVEL_MENU);
    }
}

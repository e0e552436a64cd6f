// Stand-in for the AdMob ads plug-in. Not the real plug-in: no ad is fetched or shown, it only
// keeps whether ads are on and counts the interstitials asked for.
/// <summary>
/// AdMob ads: on until disabled.
/// </summary>
public class AdmobAd
{
    static AdmobAd s_instance;
    bool m_disabled;

    /// <summary>Interstitials asked for while ads were on.</summary>
    public int InterstitialRequests { get; private set; }

    public static AdmobAd Instance()
    {
        return s_instance ?? (s_instance = new AdmobAd());
    }

    public bool IsAdEnabled()
    {
        return !m_disabled;
    }

    public void DisableAd()
    {
        m_disabled = true;
    }

    public void LoadInterstitialAd()
    {
        if (!m_disabled) InterstitialRequests++;
    }

    public static void Reset()
    {
        s_instance = null;
    }
}

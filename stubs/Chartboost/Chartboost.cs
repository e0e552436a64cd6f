// Stand-in for the Chartboost ads plug-in. Not the real plug-in: there is no ad content; an
// interstitial that was asked to be cached can be shown once. Events are raised in the frame after
// the call, from a coroutine of a kept object named "Chartboost" (made by ChartboostAd.Instance()).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The ad events, and the keeping of the listener object.
/// </summary>
public static class ChartboostAdAgent
{
    public static event Action<string> OnReceiveAdMoreApps;
    public static event Action<string, string> OnFailedToReceiveAdMoreApps;
    public static event Action<string> OnPresentScreenMoreApps;
    public static event Action<string> OnDismissScreenMoreApps;
    public static event Action<string> OnReceiveAdInterstitial;
    public static event Action<string, string> OnFailedToReceiveAdInterstitial;
    public static event Action<string> OnPresentScreenInterstitial;
    public static event Action<string> OnDismissScreenInterstitial;
    public static event Action<string> OnAdMoreAppsClicked;
    public static event Action<string> OnAdInterstitialClicked;
    public static event Action<string> OnReceiveAdRewardedVideo;
    public static event Action<string, string> OnFailedToReceiveAdRewardedVideo;
    public static event Action<string> OnPresentScreenRewardedVideo;
    public static event Action<string> OnDismissScreenRewardedVideo;
    public static event Action<string, int> OnAdRewardedVideoCompleted;
    public static event Action<string> OnAdRewardedVideoClicked;

    static GameObject s_kept;

    /// <summary>
    /// Keeps the first listener object across level loads and destroys any later one.
    /// </summary>
    public static void RetainGameObject(ref bool instanceFound, GameObject go)
    {
        if (s_kept != null && s_kept != go)
        {
            UnityEngine.Object.Destroy(go);
            return;
        }
        s_kept = go;
        UnityEngine.Object.DontDestroyOnLoad(go);
        instanceFound = true;
    }

    internal static void Received(string location)
    {
        if (OnReceiveAdInterstitial != null) OnReceiveAdInterstitial(location);
    }

    internal static void Failed(string location, string error)
    {
        if (OnFailedToReceiveAdInterstitial != null) OnFailedToReceiveAdInterstitial(location, error);
    }

    internal static void Shown(string location)
    {
        if (OnPresentScreenInterstitial != null) OnPresentScreenInterstitial(location);
        if (OnDismissScreenInterstitial != null) OnDismissScreenInterstitial(location);
    }

    /// <summary>
    /// Drops every handler and the kept listener (the events' backing fields are private statics).
    /// </summary>
    public static void Reset()
    {
        foreach (System.Reflection.FieldInfo f in typeof(ChartboostAdAgent).GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic))
        {
            f.SetValue(null, null);
        }
    }
}

/// <summary>
/// Interstitials, by location. Requests are answered in the next frame.
/// </summary>
public class ChartboostAd : MonoBehaviour
{
    static ChartboostAd s_instance;
    List<string> m_cached = new List<string>();

    public static ChartboostAd Instance()
    {
        if (s_instance == null)
        {
            s_instance = new GameObject("Chartboost").AddComponent<ChartboostAd>();
            DontDestroyOnLoad(s_instance);
        }
        return s_instance;
    }

    /// <summary>
    /// Fetches an interstitial for location: OnReceiveAdInterstitial.
    /// </summary>
    public void CacheInterstitial(string location)
    {
        m_cached.Add(location);
        Later(() => ChartboostAdAgent.Received(location));
    }

    /// <summary>
    /// Shows the cached interstitial of location (OnPresentScreen, then OnDismissScreen), or
    /// with none cached OnFailedToReceiveAdInterstitial.
    /// </summary>
    public void ShowInterstitial(string location)
    {
        if (m_cached.Remove(location)) Later(() => ChartboostAdAgent.Shown(location));
        else Later(() => ChartboostAdAgent.Failed(location, "No ad cached"));
    }

    void Later(Action raise)
    {
        StartCoroutine(After(raise));
    }

    static IEnumerator After(Action raise)
    {
        yield return null;
        raise();
    }
}

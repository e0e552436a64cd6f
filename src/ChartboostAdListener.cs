/*
 * Subscribes to the static ChartboostAdAgent ad events while enabled and removes every
 * subscription when disabled, logging each event only when debug is set. Awake first passes the
 * shared _instanceFound flag and this object to ChartboostAdAgent.RetainGameObject, then calls
 * ChartboostAd.Instance(). The MoreApps, click and rewarded video handlers only log. The
 * interstitial handlers also act: a received ad raises the static InterstitialLoaded flag, a
 * failed one asks AdmobAd to load an interstitial instead, and a presented one in the "Ads" scene
 * sends that scene's AdsLogic to the front end.
 */
using UnityEngine;

public class ChartboostAdListener : MonoBehaviour
{

    // Singleton Management
    private static bool _instanceFound = false;

    // For Debugging
    public bool debug = true;

    /// <summary>
    /// Static, so other scripts can read it without a reference to this listener;
    /// OnReceiveAdInterstitial is the only code in this class that writes it, and it only ever sets
    /// it to true.
    /// </summary>
    public static bool InterstitialLoaded = false;

    // Attach this script to an empty object in the start scene
    void Awake()
    {
        // The static flag is passed by ref, so RetainGameObject can both read and change the one
        // value shared by every instance of this listener.
        ChartboostAdAgent.RetainGameObject(ref _instanceFound, this.gameObject);
        // The returned instance is discarded, so the call is made only for what Instance() does.
        ChartboostAd.Instance();
    }

    /// <summary>
    /// The events are static, so each subscribed handler keeps this component referenced by
    /// ChartboostAdAgent until OnDisable removes it.
    /// </summary>
    void OnEnable()
    {
        // Listen to all impression-related events
        ChartboostAdAgent.OnReceiveAdMoreApps += OnReceiveAdMoreApps;
        ChartboostAdAgent.OnFailedToReceiveAdMoreApps += OnFailedToReceiveAdMoreApps;
        ChartboostAdAgent.OnPresentScreenMoreApps += OnPresentScreenMoreApps;
        ChartboostAdAgent.OnDismissScreenMoreApps += OnDismissScreenMoreApps;

        ChartboostAdAgent.OnReceiveAdInterstitial += OnReceiveAdInterstitial;
        ChartboostAdAgent.OnFailedToReceiveAdInterstitial += OnFailedToReceiveAdInterstitial;
        ChartboostAdAgent.OnPresentScreenInterstitial += OnPresentScreenInterstitial;
        ChartboostAdAgent.OnDismissScreenInterstitial += OnDismissScreenInterstitial;

        ChartboostAdAgent.OnAdMoreAppsClicked += OnAdMoreAppsClicked;
        ChartboostAdAgent.OnAdInterstitialClicked += OnAdInterstitialClicked;

		ChartboostAdAgent.OnReceiveAdRewardedVideo += OnReceiveAdRewardedVideo;
		ChartboostAdAgent.OnFailedToReceiveAdRewardedVideo += OnFailedToReceiveAdRewardedVideo;
		ChartboostAdAgent.OnPresentScreenRewardedVideo += OnPresentScreenRewardedVideo;
		ChartboostAdAgent.OnDismissScreenRewardedVideo += OnDismissScreenRewardedVideo;
		
		ChartboostAdAgent.OnAdRewardedVideoCompleted += OnAdRewardedVideoCompleted;
		ChartboostAdAgent.OnAdRewardedVideoClicked += OnAdRewardedVideoClicked;
    }

    /// <summary>
    /// Must remove exactly the handlers added in OnEnable; any handler left subscribed would still
    /// be invoked after this component is disabled or destroyed.
    /// </summary>
    void OnDisable()
    {
        // Remove listeners
        ChartboostAdAgent.OnReceiveAdMoreApps -= OnReceiveAdMoreApps;
        ChartboostAdAgent.OnFailedToReceiveAdMoreApps -= OnFailedToReceiveAdMoreApps;
        ChartboostAdAgent.OnPresentScreenMoreApps -= OnPresentScreenMoreApps;
        ChartboostAdAgent.OnDismissScreenMoreApps -= OnDismissScreenMoreApps;

        ChartboostAdAgent.OnReceiveAdInterstitial -= OnReceiveAdInterstitial;
        ChartboostAdAgent.OnFailedToReceiveAdInterstitial -= OnFailedToReceiveAdInterstitial;
        ChartboostAdAgent.OnPresentScreenInterstitial -= OnPresentScreenInterstitial;
        ChartboostAdAgent.OnDismissScreenInterstitial -= OnDismissScreenInterstitial;

        ChartboostAdAgent.OnAdMoreAppsClicked -= OnAdMoreAppsClicked;
        ChartboostAdAgent.OnAdInterstitialClicked -= OnAdInterstitialClicked;

		ChartboostAdAgent.OnReceiveAdRewardedVideo -= OnReceiveAdRewardedVideo;
		ChartboostAdAgent.OnFailedToReceiveAdRewardedVideo -= OnFailedToReceiveAdRewardedVideo;
		ChartboostAdAgent.OnPresentScreenRewardedVideo -= OnPresentScreenRewardedVideo;
		ChartboostAdAgent.OnDismissScreenRewardedVideo -= OnDismissScreenRewardedVideo;
		
		ChartboostAdAgent.OnAdRewardedVideoCompleted -= OnAdRewardedVideoCompleted;
		ChartboostAdAgent.OnAdRewardedVideoClicked -= OnAdRewardedVideoClicked;
    }

    //
    // Events for the ad location More Apps.
    //
    void OnReceiveAdMoreApps(string location)
    {
        // The message is built only when debug is true, so with debug off these MoreApps handlers
        // do nothing at all.
        if (debug) Debug.Log(GetType().ToString() + " - OnReceiveAdMoreApps() Fired. Location: " + location); 
    }

    void OnFailedToReceiveAdMoreApps(string location, string err)
    { 
        if (debug) Debug.Log(GetType().ToString() + " - OnFailedToReceiveAdMoreApps() Fired. Location: " + location + ", Error: " + err); 
    }

    void OnPresentScreenMoreApps(string location)
    { 
        if (debug) Debug.Log(GetType().ToString() + " - OnPresentScreenMoreApps() Fired. Location: " + location); 
    }

    void OnDismissScreenMoreApps(string location)
    {
        if (debug) Debug.Log(GetType().ToString() + " - OnDismissScreenMoreApps() Fired. Location: " + location); 
    }
    
    //
    // Events for the ad location Interstitial.
    //
    void OnReceiveAdInterstitial(string location)
    {
        if (debug) Debug.Log(GetType().ToString() + " - OnReceiveAdInterstitial() Fired. Location: " + location); 
		// Marks that an interstitial is ready; the location is not stored, so one received
		// interstitial at any location sets the flag.
		InterstitialLoaded = true;
    }

    void OnFailedToReceiveAdInterstitial(string location, string err) { 
        if (debug) Debug.Log(GetType().ToString() + " - OnFailedToReceiveAdInterstitial() Fired. Location: " + location + ", Error: " + err); 
		// On failure the error is only logged, and an interstitial is requested from AdmobAd as a
		// fallback on every failed Chartboost load.
		AdmobAd.Instance().LoadInterstitialAd();
    }

    void OnPresentScreenInterstitial(string location) { 
        if (debug) Debug.Log(GetType().ToString() + " - OnPresentScreenInterstitial() Fired. Location: " + location); 
		// Compares the loaded scene by name, so only in the "Ads" scene does showing an
		// interstitial change scenes; elsewhere it only logs.
		if(Application.loadedLevelName == "Ads")
        {
            // Requires an object named "Main Camera" carrying an AdsLogic component in the "Ads"
            // scene; both are looked up again on every call.
            GameObject.Find("Main Camera").GetComponent<AdsLogic>().GotoFrontEnd();
		}
    }

    void OnDismissScreenInterstitial(string location)
    { 
        if (debug) Debug.Log(GetType().ToString() + " - OnDismissScreenInterstitial() Fired. Location: " + location);
    }
    //
    // Click events.
    //
    void OnAdMoreAppsClicked(string location)
    {
        if (debug) Debug.Log(GetType().ToString() + " - OnAdMoreAppsClicked() Fired. Location: " + location);
    }

    void OnAdInterstitialClicked(string location)
    {
        if (debug) Debug.Log(GetType().ToString() + " - OnAdInterstitialClicked() Fired. Location: " + location);
    }

	//
	// Events for the Rewarded Video Ad
	//
	void OnReceiveAdRewardedVideo(string location) {
		// The rewarded video handlers only log when debug is on and change no state.
		if (debug)
			Debug.Log(GetType ().ToString () + " - OnReceiveAdRewardedVideo() Fired. Location: " + location);	
	}
	
	void OnFailedToReceiveAdRewardedVideo(string location, string err) {
		if (debug)
			Debug.Log(GetType ().ToString () + " - OnFailedToReceiveAdRewardedVideo() Fired. Location: " + location + ", Error: " + err);	
	}
	
	void OnPresentScreenRewardedVideo(string location) {
		if (debug)
			Debug.Log(GetType ().ToString () + " - OnPresentScreenRewardedVideo() Fired. Location: " + location);	
	}
	
	void OnDismissScreenRewardedVideo(string location) {
		if (debug)
			Debug.Log(GetType ().ToString () + " - OnDismissScreenRewardedVideo() Fired. Location: " + location);	
	}

	/// <summary>
	/// The reward amount is printed in the log but not used for anything else in this class.
	/// </summary>
	void OnAdRewardedVideoCompleted(string location, int reward) {
		if (debug)
			Debug.Log(GetType ().ToString () + " - OnAdRewardedVideoCompleted() Fired. Location: " + location + ", reward: " + reward);	
	}
	
	void OnAdRewardedVideoClicked(string location) {
		if (debug)
			Debug.Log(GetType ().ToString () + " - OnAdRewardedVideoClicked() Fired. Location: " + location);	
	}
}

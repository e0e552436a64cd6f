using UnityEngine;

/// <summary>Level 7, Ads: the camera whose AdsLogic asks for an interstitial.</summary>
public static partial class Scenes
{
    static void RegisterAds()
    {
        Engine.AddScene(7, "Ads", BuildAds);
    }

    static void BuildAds()
    {
        GameObject cam = Obj("Main Camera", 0, 0);
        cam.AddComponent<Camera>();
        cam.AddComponent<AdsLogic>();
    }
}

/*
 * Builds the first scene. It holds the fade plane, the server object, where KtServer gets
 * GatewayUrl and sits with the leaderboard and login components, and the ad, effect and payment
 * agents. After them come the UI camera and the Play button.
 */
using UnityEngine;

/// <summary>Level 0, Login: the objects kept for the whole run, then the Play button.</summary>
public static partial class Scenes
{
    static void RegisterLogin()
    {
        Engine.AddScene(0, "Login", BuildLogin);
    }

    static void BuildLogin()
    {
        GameObject fade = Obj("FadePlane", 0, 0);
        fade.AddComponent<GUITexture>();
        fade.AddComponent<FadeInOut>();

        GameObject server = Obj("ktServerMgr_Dummy", 0, 0);
        // GatewayUrl comes from the Url passed to Scenes.Start.
        server.AddComponent<KtServer>().GatewayURL = GatewayUrl;
        server.AddComponent<LeaderBoardCS>();
        server.AddComponent<arcaletLogin>();

        Obj("ChartboostAdListener", 0, 0).AddComponent<ChartboostAdListener>();
        Obj("RCBGFX", 0, 0).AddComponent<RCBGFX>();
        Obj("CashPAgent", 0, 0).AddComponent<CashPAgent>();

        Camera uiCamera = UiCamera();
        GameObject play = Obj("LoginPlayBtn_Dummy", 0, -300);
        // A 300 x 120 tap area is centred on the Play sprites at y -300.
        play.AddComponent<BoxCollider>().size = new Vector3(300, 120, 1);
        LoginPlayBtn btn = play.AddComponent<LoginPlayBtn>();
        btn.uiCamera = uiCamera;
        Sprite("LoginPlayOff_ex2D", 0, -300, play);
        Sprite("LoginPlayOn_ex2D", 0, -300, play);
    }
}

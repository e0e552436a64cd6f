/*
 * Builds the Facebook login scene. The camera carries FacebookLoginLogic, which is given the
 * two-name atlas and the English and Japanese content sprites. Two tap areas sit below the
 * content: the login button, linked to that logic, and a QuitBtn.
 */
using UnityEngine;

/// <summary>
/// Level 6, FacebookLogin: FacebookLoginLogic on the camera, its message sprites, the Facebook login button and the
/// "no" button (a QuitBtn, back to the title).
/// </summary>
public static partial class Scenes
{
    static void RegisterFacebookLogin()
    {
        Engine.AddScene(6, "FacebookLogin", BuildFacebookLogin);
    }

    static void BuildFacebookLogin()
    {
        Camera uiCamera = UiCamera();
        GameObject cam = Obj("Main Camera", 0, 0);
        cam.AddComponent<Camera>();
        FacebookLoginLogic logic = cam.AddComponent<FacebookLoginLogic>();
        logic.atlas = Atlas("FBLogin_Content", "FBLogin_Content_JP");
        logic.Content = Sprite("Content_ex2D", 0, 200).GetComponent<exSprite>();
        logic.ContentJP = Sprite("ContentJP_ex2D", 0, 200).GetComponent<exSprite>();
        // Only the default content sprite is enabled when the scene is built.
        logic.ContentJP.enabled = false;

        GameObject login = Obj("LoginFBBtn_Dummy", 0, -200);
        // The 300 x 100 collider is centred on the button at y -200, and the no button's collider
        // is centred at y -400, so the two do not touch.
        login.AddComponent<BoxCollider>().size = new Vector3(300, 100, 1);
        LoginFBBtn btn = login.AddComponent<LoginFBBtn>();
        btn.uiCamera = uiCamera;
        btn.m_loginLogic = logic;
        Sprite("LoginFBOff_ex2D", 0, -200, login);
        Sprite("LoginFBOn_ex2D", 0, -200, login);

        GameObject no = Obj("noBtn_Dummy", 0, -400);
        no.AddComponent<BoxCollider>().size = new Vector3(300, 100, 1);
        no.AddComponent<QuitBtn>().uiCamera = uiCamera;
        Sprite("quitOff_ex2D", 0, -400, no);
        Sprite("quitOn_ex2D", 0, -400, no);
    }
}

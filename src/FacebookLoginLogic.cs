/*
 * Runs the login screen: on start it fades the screen from black, shows the Japanese content
 * sprite in place of the default one when the system language is Japanese, then finds the two
 * button objects by name and enables them. The button objects are kept in static fields filled in
 * Start, so ShowLoginMenu, HideLoginMenu and DisableAllBtn need Start to have run and both named
 * objects to exist in the scene.
 */
using UnityEngine;

public class FacebookLoginLogic : MonoBehaviour
{
    private static GameObject m_noBtnGUI;
    private static GameObject m_loginFBBtnGUI;

    public Material JPMat;
    public exSprite Content = null;
    public exSprite ContentJP = null;
    public exAtlas atlas = null;

    public float m_fadeTime = 1.0f;

    // Use this for initialization
    private void Start()
    {
        //show the fade
        FadeInOut.FadeOut(new Color(0, 0, 0, 1), m_fadeTime,true);
        
        // check if it is japanese
        Debug.Log(GlobalConfigObject.GetSysLanguage());
        // Only the exact string "Japanese" switches sprites; any other language keeps the
        // inspector's enabled states.
        if (GlobalConfigObject.GetSysLanguage() == "Japanese")
        {
            ContentJP.enabled = true;
            Content.enabled = false;
        }

        m_noBtnGUI          =   GameObject.Find("noBtn_Dummy");
        m_loginFBBtnGUI       =   GameObject.Find("LoginFBBtn_Dummy");    


        ShowLoginMenu();
    }

    // Update is called once per frame
    private void Update()
    {
 
    }

    private void ShowLoginMenu()
    {
        // This call restarts the fade started in Start, resetting its timer and switching it to
        // frame-time steps.
        FadeInOut.FadeOut(new Color(0, 0, 0, 1), m_fadeTime,false);

        m_noBtnGUI.GetComponent<QuitBtn>().Enable();
        m_loginFBBtnGUI.GetComponent<LoginFBBtn>().Enable();
    }

    private void HideLoginMenu()
    {
        FadeInOut.FadeIn(new Color(0, 0, 0, 1), m_fadeTime, false);

        m_noBtnGUI.GetComponent<QuitBtn>().Disable();
        m_loginFBBtnGUI.GetComponent<LoginFBBtn>().Disable();
        

    }

    public void DisableAllBtn()
    {
        // Turning off only the colliders keeps the buttons visible while stopping further clicks.
        m_noBtnGUI.GetComponent<QuitBtn>().SetCollider(false);
        m_loginFBBtnGUI.GetComponent<LoginFBBtn>().SetCollider(false);
    }

  

}

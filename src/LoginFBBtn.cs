/*
 * Turns a tap on the login button into a Facebook sign-in, then waits for the friends upload
 * before loading the leaderboard. Taps count only after Enable(). A press sets m_bTouched, which
 * stops further tap checks, and Update then polls Ready2 every frame. LoggedIn takes the sign-in
 * result: failure restores the button, success stores the id and starts GetFriends.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Facebook login button. A press turns off the scene's buttons and signs in with Facebook; the
/// id is stored and the friends are sent to the server. Once that is done (Ready2, set by
/// LeaderBoardCS.AddFriend) the leaderboard opens.
/// </summary>
public class LoginFBBtn : MonoBehaviour
{
    public Camera uiCamera;
    public AudioClip pressSFX;
    public FacebookLoginLogic m_loginLogic;
    public bool Ready2;

    /// <summary>
    /// Static, so Enable and Disable on any instance drive the same two sprites.
    /// </summary>
    static GameObject m_loginFBOff;
    static GameObject m_loginFBOn;

    private bool m_bEnable;
    private bool m_bTouched;

    void Awake()
    {
        m_loginFBOff = GameObject.Find("LoginFBOff_ex2D");
        m_loginFBOn = GameObject.Find("LoginFBOn_ex2D");

        m_bEnable = false;
        m_bTouched = false;
    }

    void Update()
    {
        if (m_bTouched)
        {
            if (Ready2)
            {
                // Cleared before the load so the load is requested only once.
                m_bTouched = false;
                Application.LoadLevel("LeaderBoard");
            }
        }
        else if (m_bEnable && Input.GetMouseButtonDown(0))
        {
            Ray ray = uiCamera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            // Any collider carrying a LoginFBBtn counts as a press, not only this object's.
            if (Physics.Raycast(ray, out hit) && hit.collider.GetComponent<LoginFBBtn>())
            {
                m_bTouched = true;
                m_loginFBOff.renderer.enabled = false;
                m_loginFBOn.renderer.enabled = true;
                SoundSystem.PlaySFX(pressSFX);
                m_loginLogic.DisableAllBtn();
                Facebook.instance.login(LoggedIn);
            }
        }
    }

    void LoggedIn(bool success)
    {
        if (!success)
        {
            // Clearing m_bTouched and calling Enable lets the player tap again; the quit button's
            // collider is also switched back on.
            m_bTouched = false;
            Enable();
            GameObject.Find("noBtn_Dummy").GetComponent<QuitBtn>().SetCollider(true);
            return;
        }
        GlobalConfigObject.SetFBID(Facebook.UserId);
        GetFriends();
    }

    /// <summary>
    /// Sends the Facebook friends to the server with AddFriend.
    /// </summary>
    public void GetFriends()
    {
        GameObject server = GameObject.Find("ktServerMgr_Dummy");
        Facebook.instance.getFriends(delegate(List<string> friends)
        {
            // The coroutine runs on this component, and the server object's KtServer ID is sent
            // with the list.
            StartCoroutine(server.GetComponent<LeaderBoardCS>().AddFriend(server.GetComponent<KtServer>().ID, friends));
        });
    }

    public void Enable()
    {
        gameObject.collider.enabled = true;
        m_loginFBOff.renderer.enabled = true;
        m_loginFBOn.renderer.enabled = false;
        m_bEnable = true;
    }

    public void Disable()
    {
        gameObject.collider.enabled = false;
        m_loginFBOff.renderer.enabled = false;
        m_loginFBOn.renderer.enabled = false;
        m_bEnable = false;
    }

    public void SetCollider(bool isActive)
    {
        // Touches only the collider; the sprites and m_bEnable stay as they are.
        collider.enabled = isActive;
    }
}

// Stand-in for the Facebook sign-in plug-in. Not the real plug-in: the user and friends come
// from the settings below, and every answer arrives on a later frame through a kept object.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Facebook sign-in. Answers are queued and handed out in the frame after the request.
/// </summary>
public class Facebook : MonoBehaviour
{
    public static string UserId = "1";
    public static string UserName = "Player";
    /// <summary>Friends' usernames in the game's "name:id" form.</summary>
    public static List<string> Friends = new List<string>();

    static Facebook s_instance;
    List<Action> m_queued = new List<Action>();
    List<Action> m_due = new List<Action>();

    public static Facebook instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = new GameObject("Facebook").AddComponent<Facebook>();
                DontDestroyOnLoad(s_instance);
            }
            return s_instance;
        }
    }

    /// <summary>
    /// Signs in the user UserId; false when no user is set.
    /// </summary>
    public void login(Action<bool> completionHandler)
    {
        m_queued.Add(() => completionHandler(!string.IsNullOrEmpty(UserId)));
    }

    public void getFriends(Action<List<string>> completionHandler)
    {
        m_queued.Add(() => completionHandler(new List<string>(Friends)));
    }

    /// <summary>
    /// Answers a blank picture, or null for an empty id.
    /// </summary>
    public void fetchProfileImageForUserId(string userId, Action<Texture2D> completionHandler)
    {
        m_queued.Add(() => completionHandler(string.IsNullOrEmpty(userId) ? null : new Texture2D(50, 50)));
    }

    void Update()
    {
        List<Action> due = m_due;
        m_due = new List<Action>();
        foreach (Action a in due) a();
    }

    void LateUpdate()
    {
        m_due.AddRange(m_queued);
        m_queued.Clear();
    }

    public static void Reset()
    {
        UserId = "1";
        UserName = "Player";
        Friends = new List<string>();
        if (s_instance == null) return;
        s_instance.m_queued.Clear();
        s_instance.m_due.Clear();
    }
}

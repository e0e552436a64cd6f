// Stand-in for the Facebook sign-in plug-in. Not the real plug-in: the user and friends come from
// the settings below; every answer arrives in the next frame, from a coroutine of a kept object
// named "Facebook".
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Facebook sign-in. Every answer comes in the frame after the request.
/// </summary>
public class Facebook : MonoBehaviour
{
    public static string UserId = "1";
    public static string UserName = "Player";
    /// <summary>Friends' usernames in the game's "name:id" form.</summary>
    public static List<string> Friends = new List<string>();

    static Facebook s_instance;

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
        Later(() => completionHandler(!string.IsNullOrEmpty(UserId)));
    }

    public void getFriends(Action<List<string>> completionHandler)
    {
        Later(() => completionHandler(new List<string>(Friends)));
    }

    /// <summary>
    /// Answers a blank picture, or null for an empty id.
    /// </summary>
    public void fetchProfileImageForUserId(string userId, Action<Texture2D> completionHandler)
    {
        Later(() => completionHandler(string.IsNullOrEmpty(userId) ? null : new Texture2D(50, 50)));
    }

    void Later(Action answer)
    {
        StartCoroutine(After(answer));
    }

    static IEnumerator After(Action answer)
    {
        yield return null;
        answer();
    }

    public static void Reset()
    {
        UserId = "1";
        UserName = "Player";
        Friends = new List<string>();
    }
}

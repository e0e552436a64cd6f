using UnityEngine;

// Placeholder until "online" writes this level.
public static partial class Scenes
{
    static void RegisterFacebookLogin()
    {
    }
}

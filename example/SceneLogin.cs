using UnityEngine;

// Placeholder until "launch" writes this level.
public static partial class Scenes
{
    static void RegisterLogin()
    {
    }
}

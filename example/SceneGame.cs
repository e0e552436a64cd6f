using UnityEngine;

// Placeholder until "play" writes this level.
public static partial class Scenes
{
    static void RegisterGame()
    {
    }
}

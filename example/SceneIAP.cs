using UnityEngine;

// Placeholder until "iap" writes this level.
public static partial class Scenes
{
    static void RegisterIAP()
    {
    }
}

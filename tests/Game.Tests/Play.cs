using System;
using UnityEngine;
using Xunit;

[CollectionDefinition("game", DisableParallelization = true)]
public class GameCollection
{
}

/// <summary>Starts the game as the example does and plays it as a player would.</summary>
public static class Play
{
    /// <summary>A fresh engine and a fresh run of the game at level 0; the server's URL goes to KtServer.</summary>
    public static void Start(string gatewayUrl = null)
    {
        Engine.Reset();
        GlobalConfigObject.AdCountDown = 4;
        GlobalConfigObject.BoughtSomthing = false;
        GlobalConfigObject.SetPurchasedCubeID(-1);
        GlobalConfigObject.SetGameMode(GlobalConfigObject.GameMode.INFINITY);
        Scenes.Start(gatewayUrl ?? "http://127.0.0.1:9/");
    }

    public static void Tap(float x, float y)
    {
        Engine.Tap(x, y);
        Engine.Run(0.05f);
    }

    /// <summary>Taps the named object where it stands.</summary>
    public static void Tap(string name)
    {
        Vector3 p = GameObject.Find(name).transform.position;
        Tap(p.x, p.y);
    }

    public static T Get<T>(string name) where T : Component
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    public static bool Visible(string name)
    {
        GameObject go = GameObject.Find(name);
        return go != null && go.renderer.enabled;
    }
}

using System;
using UnityEngine;

/// <summary>
/// Does the engine's part for the game's levels: each builder creates only the objects that the scripts find by
/// name, hold in serialized fields or hit with a ray. Art is blank: a sprite is an object with a Renderer and an
/// exSprite, a button is a sprite with a BoxCollider sized to it.
/// </summary>
public static partial class Scenes
{
    /// <summary>The gateway URL that level 0 gives to its KtServer.</summary>
    public static string GatewayUrl;

    public static void Register()
    {
        RegisterLogin();
        RegisterFrontEnd();
        RegisterShop();
        RegisterGame();
        RegisterIAP();
        RegisterLeaderBoard();
        RegisterFacebookLogin();
        RegisterAds();
        RegisterTutorial();
    }

    /// <summary>Registers every level and loads level 0.</summary>
    public static void Start(string gatewayUrl)
    {
        GatewayUrl = gatewayUrl;
        Register();
        Application.LoadLevel(0);
        Engine.Frame();
    }

    public static GameObject Obj(string name, float x, float y, GameObject parent = null)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.parent = parent.transform;
        }
        go.transform.position = new Vector3(x, y, parent != null ? parent.transform.position.z : 0);
        return go;
    }

    public static GameObject Sprite(string name, float x, float y, GameObject parent = null)
    {
        GameObject go = Obj(name, x, y, parent);
        go.AddComponent<Renderer>();
        go.AddComponent<exSprite>();
        return go;
    }

    public static GameObject Font(string name, float x, float y, string text = "", GameObject parent = null)
    {
        GameObject go = Obj(name, x, y, parent);
        go.AddComponent<Renderer>();
        go.AddComponent<exSpriteFont>().text = text;
        return go;
    }

    public static GameObject Button(string name, float x, float y, float w, float h, GameObject parent = null)
    {
        GameObject go = Sprite(name, x, y, parent);
        go.AddComponent<BoxCollider>().size = new Vector3(w, h, 1);
        return go;
    }

    public static exAtlas Atlas(params string[] names)
    {
        exAtlas atlas = new exAtlas();
        atlas.elements = new exAtlas.Element[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            atlas.elements[i] = new exAtlas.Element { name = names[i], trimRect = new Rect(0, 0, 100, 40) };
        }
        return atlas;
    }

    public static Camera UiCamera()
    {
        return Obj("uiCamera", 0, 0).AddComponent<Camera>();
    }
}

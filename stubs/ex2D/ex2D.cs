// Stand-in for the ex2D sprite plug-in (1.x API). Not the real plug-in: nothing is drawn, the
// components only keep the state that the game sets and reads.
using System;
using UnityEngine;

/// <summary>
/// Base of the sprites: a scale, and an enabled flag that also shows or hides the object's renderer.
/// </summary>
public abstract class exSpriteBase : MonoBehaviour
{
    public Vector2 scale = new Vector2(1, 1);

    public new bool enabled
    {
        get { return base.enabled; }
        set { base.enabled = value; renderer.enabled = value; }
    }
}

/// <summary>
/// A sprite showing one element of an atlas.
/// </summary>
public class exSprite : exSpriteBase
{
    public Color color = Color.white;
    public exSpriteAnimation spanim;
    [SerializeField] exAtlas m_atlas;
    [SerializeField] int m_index = -1;

    public exAtlas atlas { get { return m_atlas; } }
    public int index { get { return m_index; } }

    void Awake()
    {
        spanim = GetComponent<exSpriteAnimation>();
    }

    /// <summary>
    /// Shows element index of atlas; an index outside the atlas is ignored. Nothing is drawn, so
    /// resizing to the element changes nothing here.
    /// </summary>
    public void SetSprite(exAtlas atlas, int index, bool resize = false)
    {
        if (index < 0 || index >= atlas.elements.Length) return;
        m_atlas = atlas;
        m_index = index;
    }

    /// <summary>
    /// Applies pending mesh changes; there is no mesh here.
    /// </summary>
    public void Commit()
    {
    }
}

/// <summary>
/// A text drawn with a bitmap font, with a top-to-bottom colour gradient.
/// </summary>
public class exSpriteFont : exSpriteBase
{
    public string text = "";
    public Color topColor = Color.white;
    public Color botColor = Color.white;
}

/// <summary>
/// A sprite sheet: named elements with their trimmed rectangles. Scenes fill it.
/// </summary>
public class exAtlas : ScriptableObject
{
    [Serializable]
    public class Element
    {
        public string name;
        public Rect trimRect;
    }

    public Element[] elements = new Element[0];

    public int GetIndexByName(string name)
    {
        return Array.FindIndex(elements, e => e.name == name);
    }
}

/// <summary>
/// Plays named clips on the sprite beside it; it only records the clip playing.
/// </summary>
public class exSpriteAnimation : MonoBehaviour
{
    public string playing { get; private set; }

    public void Play(string name)
    {
        playing = name;
    }
}

/*
 * Registers build index 12 with the engine and builds its scene on one camera object whose
 * TurtorialLogic gets every object it uses: two material lists, three sprites in a row 900 units
 * apart, and two arrow buttons 480 units above and below centre.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>Level 12, Tutorial: the pager with its three page sprites, eight pages and the two arrows.</summary>
public static partial class Scenes
{
    static void RegisterTutorial()
    {
        Engine.AddScene(12, "Tutorial", BuildTutorial);
    }

    /// <summary>
    /// Makes eight blank materials named Tutorial1 to Tutorial8 plus the suffix; with "_JP", the
    /// third is "Tutorial3_JP".
    /// </summary>
    static List<Material> Pages(string suffix)
    {
        List<Material> pages = new List<Material>();
        for (int i = 1; i <= 8; i++)
        {
            pages.Add(new Material { name = "Tutorial" + i + suffix });
        }
        return pages;
    }

    static void BuildTutorial()
    {
        GameObject cam = Obj("Main Camera", 0, 0);
        TurtorialLogic logic = cam.AddComponent<TurtorialLogic>();
        logic.main = cam.AddComponent<Camera>();
        logic.Mat = Pages("");
        logic.JPMat = Pages("_JP");
        logic.prevPage = Sprite("PrevPage", -900, 0).GetComponent<exSprite>();
        logic.Page = Sprite("Page", 0, 0).GetComponent<exSprite>();
        logic.nextPage = Sprite("NextPage", 900, 0).GetComponent<exSprite>();
        // Only the arrows get colliders, 160 by 100, so only they can be hit by a ray.
        logic.Up = Button("More_Up", 0, 480, 160, 100).GetComponent<exSprite>();
        logic.Down = Button("More_Down", 0, -480, 160, 100).GetComponent<exSprite>();
    }
}

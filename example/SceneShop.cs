/*
 * Builds the shop scene. BuyCubesLogic on the camera receives the atlas of instruction texts, the
 * mask and its content, and the portable purchase panel. It also receives one big cart model and
 * one small marker for each of the eight special cubes. The mask's show and close buttons and the
 * panel's three buy buttons all point to the same iAPManagerPortable. Each toggle is built by
 * index, and the shared fields on it are set by reflection.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Level 2, RCBuyCubeMenu: the eight special-cube toggles (two rows of four), the cart below them,
/// back and play, the "not enough cubes" mask with its two buttons and the portable purchase panel
/// above the toggles. No two colliders overlap.
/// </summary>
public static partial class Scenes
{
    static void RegisterShop()
    {
        Engine.AddScene(2, "RCBuyCubeMenu", BuildShop);
    }

    static void BuildShop()
    {
        AudioClip clip = new AudioClip();
        Camera ui = UiCamera();
        // The atlas holds 21 names: the one Japanese not-enough text, then for each of two
        // languages the select and only-buy texts plus eight cube texts.
        List<string> names = new List<string> { "Text_NoEnoughCube_JPN" };
        foreach (string lang in new[] { "_ENG", "_JPN" })
        {
            names.Add("Text_Select3SPCubes" + lang);
            names.Add("Text_OnlyBuy3SPCubs" + lang);
            for (int i = 1; i <= 8; i++)
            {
                names.Add("Text_SPCube-" + i + lang);
            }
        }
        exAtlas atlas = Atlas(names.ToArray());

        GameObject info = Sprite("Info", 0, 400);
        Font("uCubesNum_ex2D", 0, 490, "0");
        MenuButton("backBtn_Dummy", "back", -200, -480).AddComponent<BuyCubeBackBtn>().uiCamera = ui;
        MenuButton("playBtn_Dummy", "play", 200, -480).AddComponent<BuyCubePlayBtn>().uiCamera = ui;

        GameObject cart = Obj("Cart", 0, -250);
        // The show and close buttons are added as children first, and the whole mask is
        // deactivated after them.
        GameObject mask = Sprite("Mask", 0, 0);
        GameObject content = Sprite("NoEnoughCube", 0, 120, mask);
        GameObject panel = Obj("iAPPortable", 0, 0);
        iAPManagerPortable portable = panel.AddComponent<iAPManagerPortable>();
        // This scene's thanks message has its own five-name atlas, which the 50K button also uses.
        GameObject thanksObj = Sprite("ThanksMessage", 0, 450);
        thanksObj.AddComponent<BoxCollider>().size = new Vector3(500, 150, 1);
        ThanksMessageObj thanks = thanksObj.AddComponent<ThanksMessageObj>();
        thanks.iAPAtlas = Atlas("IAP_2_Thanks", "IAP_4_Thanks", "IAP_6_Thanks", "IAP_4_On_JP", "IAP_4_Off_JP");
        thanksObj.SetActive(false);

        GameObject cam = Obj("Main Camera", 0, 0);
        cam.AddComponent<Camera>();
        BuyCubesLogic logic = cam.AddComponent<BuyCubesLogic>();
        logic.A = atlas;
        logic.Masq = mask.GetComponent<exSprite>();
        logic.Content = content;
        logic.buycubeBGM = clip;
        logic.kamera = ui;
        logic.iAPPortable = portable;
        logic.CubesInCart = new List<GameObject>();
        logic.startColor = Color.white;
        logic.targetColor = new Color(0.5f, 0.5f, 0.5f, 1);

        foreach (bool show in new[] { true, false })
        {
            // show = true makes the buyMore button at y -230; false makes the close button at y
            // -340.
            GameObject btn = MenuButton(show ? "iAPPortable_ShowBtn_Dummy" : "iAPPortable_CloseBtn_Dummy",
                show ? "buyMore" : "close", 0, show ? -230 : -340, mask);
            iAPPortable_ShowBtn handler = btn.AddComponent<iAPPortable_ShowBtn>();
            handler.Show = show;
            handler.Manager = portable;
            handler.BCL = logic;
            handler.pressSFX = clip;
        }
        mask.SetActive(false);

        // The three buy buttons sit in a row at y 270, at x -210, 0 and 210, inside the portable
        // panel.
        GameObject buy10K = MenuButton("buy10KBtn_Dummy", "10kCube", -210, 270, panel);
        Buy10KBtn b10 = buy10K.AddComponent<Buy10KBtn>();
        b10.ManagerP = portable;
        b10.ThanksMessage = thanks;
        b10.JPMat = new List<Material> { new Material(), new Material() };
        GameObject buy50K = MenuButton("buy50KBtn_Dummy", "50kCube", 0, 270, panel);
        Buy50KBtn b50 = buy50K.AddComponent<Buy50KBtn>();
        b50.ManagerP = portable;
        b50.ThanksMessage = thanks;
        b50.iAPAtlas = thanks.iAPAtlas;
        GameObject buy1M = MenuButton("buy1MBtn_Dummy", "1M", 210, 270, panel);
        Buy1MBtn b1M = buy1M.AddComponent<Buy1MBtn>();
        b1M.ManagerP = portable;
        b1M.ThanksMessage = thanks;
        b1M.JPMat = new List<Material> { new Material(), new Material() };
        portable.Buy10K = b10;
        portable.Buy50K = b50;
        portable.Buy1M = b1M;

        // Per special, in id order 3 to 10: the toggle, its big cart model and its small marker.
        string[] prefixes = { "launchCube", "triggerCube", "explosionCube", "powerCube", "duplicateCube", "X2Cube", "FreezeCube", "BulletTimeCube" };
        GameObject[] big = new GameObject[8];
        GameObject[] small = new GameObject[8];
        for (int i = 0; i < 8; i++)
        {
            // Big models start at x 600 under the cart and small markers at (600, 400) under Info.
            big[i] = Sprite("b_" + prefixes[i], 600, 0, cart);
            small[i] = Sprite("s_" + prefixes[i], 600, 400, info);
            // x = -225 + 150 × (i % 4) gives -225, -75, 75 and 225, and the first four toggles go
            // at y 110, the rest at y -50. For example i = 5 lands at (-75, -50). Colliders 140
            // wide on a 150 pitch leave a 10-unit gap.
            GameObject toggle = MenuButton(prefixes[i] + "Btn_Dummy", prefixes[i], -225 + 150 * (i % 4), i < 4 ? 110 : -50);
            toggle.GetComponent<BoxCollider>().size = new Vector3(140, 140, 1);
            MonoBehaviour btn = i == 0 ? toggle.AddComponent<BuyLaunchCubeBtn>()
                : i == 1 ? toggle.AddComponent<BuyTrigCubeBtn>()
                : i == 2 ? toggle.AddComponent<BuyExpCubeBtn>()
                : i == 3 ? toggle.AddComponent<BuyPowCubeBtn>()
                : i == 4 ? toggle.AddComponent<BuyDupCubeBtn>()
                : i == 5 ? toggle.AddComponent<buyX2CubeBtn>()
                : i == 6 ? toggle.AddComponent<buyFreezeTimeCubeBtn>()
                : (MonoBehaviour)toggle.AddComponent<buyBulletTimeCubeBtn>();
            // The toggles share these field names but no base class, so they are set by name as the
            // Inspector does; X2, freeze and bullet time get ids 8, 9 and 10 here.
            btn.GetType().GetField("uiCamera").SetValue(btn, ui);
            // Each toggle type needs public fields with exactly these names, since GetField
            // returns null for a missing one and the SetValue call then fails.
            btn.GetType().GetField("BCL").SetValue(btn, logic);
            btn.GetType().GetField("pressSFX").SetValue(btn, clip);
            // Ids run 3 + i, so launch gets 3 and bullet time (i = 7) gets 10.
            btn.GetType().GetField("expCubeID").SetValue(btn, 3 + i);
        }
        // The logic's fields are filled in the same index order as the prefixes array.
        logic.b_launchCube = big[0];
        logic.b_triggerCube = big[1];
        logic.b_explosionCube = big[2];
        logic.b_powerCube = big[3];
        logic.b_dupCube = big[4];
        logic.b_X2Cube = big[5];
        logic.b_freezeCube = big[6];
        logic.b_bulletTimeCube = big[7];
        logic.s_launchCube = small[0];
        logic.s_triggerCube = small[1];
        logic.s_explosionCube = small[2];
        logic.s_powerCube = small[3];
        logic.s_dupCube = small[4];
        logic.s_X2Cube = small[5];
        logic.s_freezeCube = small[6];
        logic.s_bulletTimeCube = small[7];
    }
}

/*
 * Builds the purchase scene. There are six product buttons made by IAPButton, a thanks message
 * that starts inactive, and restore and back buttons. The camera's iAPManager is built last and
 * linked to every buy button and to restore. Most buy buttons take their pictures from one shared
 * atlas, while Buy10K and Buy1M get two materials in JPMat instead.
 */
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
    static void RegisterIAP()
    {
        Engine.AddScene(4, "IAP", BuildIAP);
    }

    /// <summary>
    /// Level 4: the product buttons (each a collider object with its On/Off sprites), restore, back and the thanks
    /// message. The Main Camera with iAPManager comes last, so its Start runs after the buttons found their sprites.
    /// </summary>
    static void BuildIAP()
    {
        Camera ui = UiCamera();
        // This one atlas is shared by the thanks message and the 2X, VIP, 24-hour and 50K buttons.
        exAtlas atlas = Atlas("IAP_1_On_JP", "IAP_1_Off_JP", "IAP_1_Purchased", "IAP_1_Purchased_JP",
            "IAP_4_On_JP", "IAP_4_Off_JP", "IAP_5_On_JP", "IAP_5_Off_JP", "IAP_5_Purchased", "IAP_5_Purchased_JP",
            "IAP_6_On_JP", "IAP_6_Off_JP", "IA_6_Purchased", "IAP_6_Purchased_JP", "IAP_3_Purchased",
            "IAP_3_Purchased_JP", "IAP_1_Thanks", "IAP_2_Thanks", "IAP_4_Thanks", "IAP_5_Thanks", "IAP_6_Thanks");

        // The thanks message is a 500 x 160 tap area at y 450, deactivated once its atlas is set.
        GameObject thanksObj = Sprite("ThanksMessage", 0, 450);
        thanksObj.AddComponent<BoxCollider>().size = new Vector3(500, 160, 1);
        ThanksMessageObj thanks = thanksObj.AddComponent<ThanksMessageObj>();
        thanks.iAPAtlas = atlas;
        thanksObj.SetActive(false);

        // The six buttons form a grid of two columns at x -150 and 150 and three rows at y 250, 50
        // and -150, all with 260 x 160 colliders.
        Buy2XBtn buy2X = IAPButton("buy2XBtn_Dummy", "doubleCube", -150, 250).AddComponent<Buy2XBtn>();
        buy2X.uiCamera = ui;
        buy2X.iAPAtlas = atlas;
        buy2X.ThanksMessage = thanks;
        BuyVIPBtn buyVIP = IAPButton("buyVIPBtn_Dummy", "VIP", 150, 250).AddComponent<BuyVIPBtn>();
        buyVIP.uiCamera = ui;
        buyVIP.iAPAtlas = atlas;
        buyVIP.ThanksMessage = thanks;
        Buy24FreeBtn buy24 = IAPButton("buy24FreeBtn_Dummy", "24hrFreeCube", -150, 50).AddComponent<Buy24FreeBtn>();
        buy24.uiCamera = ui;
        buy24.iAPAtlas = atlas;
        buy24.ThanksMessage = thanks;
        Buy10KBtn buy10K = IAPButton("buy10KBtn_Dummy", "10kCube", 150, 50).AddComponent<Buy10KBtn>();
        // JPMat is filled with two new materials.
        buy10K.JPMat = new List<Material> { new Material(), new Material() };
        buy10K.ThanksMessage = thanks;
        Buy50KBtn buy50K = IAPButton("buy50KBtn_Dummy", "50kCube", -150, -150).AddComponent<Buy50KBtn>();
        buy50K.iAPAtlas = atlas;
        buy50K.ThanksMessage = thanks;
        Buy1MBtn buy1M = IAPButton("buy1MBtn_Dummy", "1M", 150, -150).AddComponent<Buy1MBtn>();
        buy1M.JPMat = new List<Material> { new Material(), new Material() };
        buy1M.ThanksMessage = thanks;

        GameObject restore = Obj("restoreBtn_Dummy", 0, -330);
        restore.AddComponent<BoxCollider>().size = new Vector3(300, 100, 1);
        Sprite("restore_buyBtnOff", 0, -330, restore);
        // Restore starts with only its Off sprite showing.
        Sprite("restore_buyBtnOn", 0, -330, restore).renderer.enabled = false;
        iap_BuyRestoreBtn restoreBtn = restore.AddComponent<iap_BuyRestoreBtn>();
        restoreBtn.uiCamera = ui;

        GameObject back = Obj("backBtn_Dummy", -220, -480);
        back.AddComponent<BoxCollider>().size = new Vector3(160, 100, 1);
        Sprite("backOff_ex2D", -220, -480, back);
        Sprite("backOn_ex2D", -220, -480, back);
        back.AddComponent<BuyCubeBackBtn>().uiCamera = ui;

        GameObject cam = Obj("Main Camera", 0, 0);
        cam.AddComponent<Camera>();
        iAPManager manager = cam.AddComponent<iAPManager>();
        manager.Buy2X = buy2X;
        manager.BuyVIP = buyVIP;
        manager.Buy24Free = buy24;
        manager.Buy10K = buy10K;
        manager.Buy50K = buy50K;
        manager.Buy1M = buy1M;
        // The chained assignment gives all six buttons the same manager, and that manager holds
        // each of them in turn.
        buy2X.Manager = buyVIP.Manager = buy24.Manager = buy10K.Manager = buy50K.Manager = buy1M.Manager = manager;
        restoreBtn.Manager = manager;
    }

    /// <summary>A 260 x 160 tap area with the sprites prefixOn_ex2D and prefixOff_ex2D on it.</summary>
    static GameObject IAPButton(string name, string prefix, float x, float y)
    {
        // The collider is centred on (x, y); the On sprite is made before the Off sprite and both
        // stay enabled.
        GameObject go = Obj(name, x, y);
        go.AddComponent<BoxCollider>().size = new Vector3(260, 160, 1);
        Sprite(prefix + "On_ex2D", x, y, go);
        Sprite(prefix + "Off_ex2D", x, y, go);
        return go;
    }
}

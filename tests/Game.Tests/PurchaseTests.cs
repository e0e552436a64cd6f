/*
 * Drives the in-app purchase scene, the portable purchase panel in level 2 and the daily pass,
 * then checks cube counts, PlayerPrefs flags and the sprites the buttons show. Each test starts a
 * GameServer and usually enters the IAP scene through ToIAP before tapping product buttons. A tap
 * pays out only after Store.PayNextPurchase, so unpaid taps must leave every counter at zero.
 * SpecialCosts reloads level 2 and reads each special cube button's cost. The "game" collection
 * keeps these tests from running in parallel with the title tests.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The IAP scene, the shop's purchase panel and the daily pass; paid only behind Store.PayNextPurchase.</summary>
[Collection("game")]
public class PurchaseTests
{
    /// <summary>
    /// The eight special cube button types whose cubeCost SpecialCosts reads: above zero without a
    /// pass, zero while one is running.
    /// </summary>
    static readonly Type[] Specials = { typeof(BuyLaunchCubeBtn), typeof(BuyTrigCubeBtn), typeof(BuyExpCubeBtn), typeof(BuyPowCubeBtn),
        typeof(BuyDupCubeBtn), typeof(buyX2CubeBtn), typeof(buyFreezeTimeCubeBtn), typeof(buyBulletTimeCubeBtn) };

    /// <summary>
    /// The six product buttons of the IAP scene; tapping every one of them unpaid must change
    /// nothing.
    /// </summary>
    static readonly string[] Products = { "buy2XBtn_Dummy", "buyVIPBtn_Dummy", "buy24FreeBtn_Dummy", "buy10KBtn_Dummy", "buy50KBtn_Dummy", "buy1MBtn_Dummy" };

    /// <summary>Logs in with Play, then the title's shop button opens the IAP scene.</summary>
    static void ToIAP(GameServer server)
    {
        Play.Start(server.Url);
        Play.Tap("LoginPlayBtn_Dummy");
        // Lets the login and the title load settle, so the shop button exists when it is tapped.
        Engine.Run(6);
        Play.Tap("ShopBtn_Dummy");
        Engine.Run(2);
    }

    /// <summary>
    /// Returns the name of the atlas element the named exSprite shows, found by indexing the
    /// atlas's elements with the sprite's index, such as "IAP_2_Thanks".
    /// </summary>
    static string Element(string name)
    {
        exSprite sprite = Play.Get<exSprite>(name);
        return sprite.atlas.elements[sprite.index].name;
    }

    static int[] SpecialCosts()
    {
        Application.LoadLevel(2);
        Engine.Run(0.2f);
        // For each type in Specials, takes the first scene object carrying that component and
        // reads its cubeCost field by reflection; First throws if level 2 has no such button.
        return Specials.Select(t => (int)t.GetField("cubeCost").GetValue(Engine.Objects.Select(o => o.GetComponent(t)).First(c => c != null))).ToArray();
    }

    [Fact]
    public void UnpaidProductsGiveNothingAndComeBack()
    {
        using GameServer server = new GameServer();
        ToIAP(server);
        foreach (string product in Products)
        {
            Play.Tap(product);
        }
        Engine.Run(0.5f);
        Assert.Equal(0, GlobalConfigObject.GetNumCubes());
        Assert.Equal(0, GlobalConfigObject.GetCubeDouble());
        Assert.Equal(0, PlayerPrefs.GetInt("VIP"));
        Assert.False(PlayerPrefs.HasKey("DailyPassEXP"));
        Assert.Null(GameObject.Find("ThanksMessage"));
        // Every "Off" sprite must still be shown and every collider enabled, so the buttons can
        // still be tapped.
        Assert.All(new[] { "doubleCube", "VIP", "24hrFreeCube", "10kCube", "50kCube", "1M" }, p => Assert.True(Play.Visible(p + "Off_ex2D")));
        Assert.All(Products, p => Assert.True(GameObject.Find(p).collider.enabled));
    }

    [Fact]
    public void PaidCubesAreAddedAndThanked()
    {
        using GameServer server = new GameServer();
        ToIAP(server);
        Store.PayNextPurchase();
        Play.Tap("buy10KBtn_Dummy");
        Assert.Equal(10000, GlobalConfigObject.GetNumCubes());
        Assert.Equal("IAP_2_Thanks", Element("ThanksMessage"));
        Store.PayNextPurchase();
        Play.Tap("buy50KBtn_Dummy");
        // The 50K product adds 100000: 10000 from the first purchase plus 100000 gives 110000.
        Assert.Equal(110000, GlobalConfigObject.GetNumCubes());
        Assert.Equal("IAP_4_Thanks", Element("ThanksMessage"));
        // Tapping the thanks message removes it.
        Play.Tap("ThanksMessage");
        Assert.Null(GameObject.Find("ThanksMessage"));
    }

    [Fact]
    public void PaidDoubleCubesAndVipAreKeptAndDoubleTheBankedCubes()
    {
        using GameServer server = new GameServer();
        ToIAP(server);
        Store.PayNextPurchase();
        Play.Tap("buy2XBtn_Dummy");
        Store.PayNextPurchase();
        Play.Tap("buyVIPBtn_Dummy");
        Engine.Run(0.5f);
        Assert.Equal(1, GlobalConfigObject.GetCubeDouble());
        Assert.Equal(1, PlayerPrefs.GetInt("VIP"));
        Assert.Equal("IAP_1_Purchased", Element("doubleCubeOn_ex2D"));
        Assert.Equal("IAP_5_Purchased", Element("VIPOn_ex2D"));
        // An owned 2X product disables its button, so it can't be bought twice.
        Assert.False(GameObject.Find("buy2XBtn_Dummy").collider.enabled);

        Application.LoadLevel(3);
        Engine.Run(0.1f);
        // Banks 15 cubes; with the double flag set, scoring must leave 15 × 2 = 30.
        BasicGameLogic.SetGameCubes(15);
        Play.Get<ScoreBtn>("scoreBtn_Dummy").TouchedDelay(1f);
        Engine.Run(2);
        Assert.Equal(30, GlobalConfigObject.GetNumCubes());
    }

    [Fact]
    public void DailyPassMakesSpecialsFreeOnlyInsideItsDay()
    {
        using GameServer server = new GameServer();
        ToIAP(server);
        // Without a pass, every special costs more than zero.
        Assert.All(SpecialCosts(), c => Assert.True(c > 0));
        Application.LoadLevel(4);
        Engine.Run(1.5f);
        Store.PayNextPurchase();
        Play.Tap("buy24FreeBtn_Dummy");
        DateTime end = GlobalConfigObject.GetDailyPassEndTime();
        // The end must lie one day after the purchase, which happened at most a minute ago: bought
        // at 12:00:00 and checked at 12:00:05 gives about −0.08 minutes.
        Assert.InRange((end - DateTime.UtcNow.AddDays(1)).TotalMinutes, -1, 0);
        Assert.All(SpecialCosts(), c => Assert.Equal(0, c));

        // Writes a round-trip expiry that is one minute past, then one 1.5 days ahead, which is
        // longer than a pass lasts. Both must restore the full costs, so only an expiry within the
        // coming day counts.
        foreach (DateTime outside in new[] { DateTime.UtcNow.AddMinutes(-1), DateTime.UtcNow.AddDays(1.5) })
        {
            PlayerPrefs.SetString("DailyPassEXP", outside.ToString("o", CultureInfo.InvariantCulture));
            Assert.All(SpecialCosts(), c => Assert.True(c > 0));
        }
    }

    [Fact]
    public void OwnedProductsComeBackAndRestoreConfirmsTheSelectedItem()
    {
        using GameServer server = new GameServer();
        ToIAP(server);
        Store.PayNextPurchase();
        Play.Tap("buy2XBtn_Dummy");
        Application.LoadLevel(4);
        Engine.Run(0.2f);
        // Ownership is read back when level 4 loads: the bought 2X stays disabled and marked
        // purchased, while the unbought VIP stays tappable.
        Assert.False(GameObject.Find("buy2XBtn_Dummy").collider.enabled);
        Assert.Equal("IAP_1_Purchased", Element("doubleCubeOn_ex2D"));
        Assert.True(GameObject.Find("buyVIPBtn_Dummy").collider.enabled);

        // Selecting the VIP button sets the manager's SelectedItemID, and a paid restore then
        // grants VIP.
        Play.Get<BuyVIPBtn>("buyVIPBtn_Dummy").Selected(true);
        Assert.Equal("iap_vip", Play.Get<iAPManager>("Main Camera").SelectedItemID);
        Store.PayNextPurchase();
        Play.Tap("restoreBtn_Dummy");
        Assert.Equal(1, PlayerPrefs.GetInt("VIP"));
    }

    [Fact]
    public void ShopPanelOpensFromTheMaskAndSellsCubes()
    {
        using GameServer server = new GameServer();
        ToIAP(server);
        Application.LoadLevel(2);
        Engine.Run(1.5f);
        // With no cubes, tapping a special opens the mask and the panel; closing removes both.
        Play.Tap("explosionCubeBtn_Dummy");
        Play.Tap("iAPPortable_CloseBtn_Dummy");
        Assert.Null(GameObject.Find("Mask"));
        Assert.Null(GameObject.Find("iAPPortable"));

        Play.Tap("explosionCubeBtn_Dummy");
        // Show removes only the mask and keeps the panel open for buying.
        Play.Tap("iAPPortable_ShowBtn_Dummy");
        Assert.Null(GameObject.Find("Mask"));
        Assert.NotNull(GameObject.Find("iAPPortable"));
        Play.Tap("buy10KBtn_Dummy");
        Engine.Run(0.5f);
        Assert.Equal(0, GlobalConfigObject.GetNumCubes());
        Store.PayNextPurchase();
        Play.Tap("buy10KBtn_Dummy");
        Assert.Equal(10000, GlobalConfigObject.GetNumCubes());
        Assert.Equal("IAP_2_Thanks", Element("ThanksMessage"));
    }

    [Fact]
    public void LoggedOutTapLogsInAndReloadsAndOfflineAsksNothing()
    {
        using GameServer server = new GameServer();
        Play.Start(server.Url);
        Application.LoadLevel(4);
        Engine.Run(0.2f);
        KtServer kt = Play.Get<KtServer>("ktServerMgr_Dummy");
        Buy10KBtn before = Play.Get<Buy10KBtn>("buy10KBtn_Dummy");
        Store.PayNextPurchase();
        Play.Tap("buy10KBtn_Dummy");
        Engine.Run(3);
        Assert.False(string.IsNullOrEmpty(kt.ID));
        // Unity's overloaded == makes a destroyed component equal null, which shows the scene was
        // reloaded after the login.
        Assert.True(before == null);
        Assert.Equal("IAP", Application.loadedLevelName);

        Engine.Offline = true;
        // The payment queued earlier is still unspent: offline taps give nothing, and the next
        // online tap pays 10000 without a new PayNextPurchase.
        foreach (string product in Products.Where(p => p != "buy50KBtn_Dummy"))
        {
            Play.Tap(product);
        }
        Engine.Offline = false;
        Assert.Equal(0, GlobalConfigObject.GetNumCubes());
        Play.Tap("buy10KBtn_Dummy");
        Assert.Equal(10000, GlobalConfigObject.GetNumCubes());
    }

    [Fact]
    public void TitleShopButtonOpensIapAndBackReturns()
    {
        using GameServer server = new GameServer();
        ToIAP(server);
        Assert.Equal("IAP", Application.loadedLevelName);
        Assert.True(Play.Visible("doubleCubeOff_ex2D"));
        Play.Tap("backBtn_Dummy");
        Engine.Run(3);
        // Back returns to level 1 within three seconds.
        Assert.Equal(1, Application.loadedLevel);
    }
}

/*
 * Tests the skin shop and the scene picker. The Skin and Scene constants are path prefixes for
 * their windows. The skin shop has ball, table and VIP pages that wrap around, and its arrows
 * ignore a click that comes within a second of the last one. Both windows accept gold only at or
 * above the price, and both use ads either for gold or toward an unlock.
 */
using ByteDance.Union;
using UnityEngine;
using Xunit;

public class ShopTests : GameTest
{
    const string Skin = "UI_Skin(Clone)/UI/";
    const string Scene = "UI_Scene(Clone)/";

    [Fact]
    public void SkinShop_OpensBuysTheCheapestSkinWithGoldAndCloses()
    {
        StartGame();
        Click("btn_skin");
        Assert.Equal("title_ball", SpriteOf(Skin + "Title"));
        // Ball skin 2 is the cheapest locked ball, at 200.
        Assert.Equal("200", Num(Skin + "Btn_Gold/Num"));
        Assert.True(Shown(Skin + "List_Skin/Child_Group(Clone)/Grid/2/Lock"));

        // 250 - 200 leaves 50. The bought skin is unlocked and used at once, and the next price
        // shown is 400.
        Player.m_Gold = 250;
        Click("UI/Btn_Gold");
        Assert.Equal(50, Player.m_Gold);
        Assert.False(Player.GetSkin(2).bLock);
        Assert.Equal(2, Player.m_UseSkinID);
        Assert.False(Shown(Skin + "List_Skin/Child_Group(Clone)/Grid/2/Lock"));
        Assert.Equal("400", Num(Skin + "Btn_Gold/Num"));

        Click("UI/Btn_Close");
        Host.Wait(0.6f);
        Assert.False(Shown("UI_Skin(Clone)"));
        // Closing the shop makes the main window's destination ball active again.
        Assert.True(UI_Main._Instance.IsDestBallAct());
    }

    [Fact]
    public void SkinShop_GoldCheck_RefusesShort_AcceptsEqual()
    {
        StartGame();
        Click("btn_skin");
        // Left from the ball page wraps to the table page.
        Click("Btn_Left");
        Assert.Equal("title_table", SpriteOf(Skin + "Title"));

        // 299 is one short of the 300 price and changes nothing. Exactly 300 buys the skin, leaves
        // 0 and sets it as the back in use.
        Player.m_Gold = 299;
        Click("UI/Btn_Gold");
        Assert.Equal(299, Player.m_Gold);
        Assert.True(Player.GetSkin(102).bLock);

        Player.m_Gold = 300;
        Click("UI/Btn_Gold");
        Assert.Equal(0, Player.m_Gold);
        Assert.False(Player.GetSkin(102).bLock);
        Assert.Equal(102, Player.m_UseBackID);
    }

    [Fact]
    public void SkinShop_BrowsesWithWrapAround_AndIgnoresClicksWithinOneSecond()
    {
        StartGame();
        Click("btn_skin");
        Click("Btn_Right");
        Assert.Equal("title_vipball", SpriteOf(Skin + "Title"));
        // The VIP page shows a task label where the gold price would be.
        Assert.False(Shown(Skin + "Btn_Gold/Num"));
        Assert.True(Shown(Skin + "Btn_Gold/Task"));
        // This click comes within a second of the last one and is ignored, so the title does not
        // change.
        Click("Btn_Left");
        Assert.Equal("title_vipball", SpriteOf(Skin + "Title"));

        Host.Wait(1);
        Click("Btn_Left");
        Assert.Equal("title_ball", SpriteOf(Skin + "Title"));
        Host.Wait(1);
        Click("Btn_Left");
        Assert.Equal("title_table", SpriteOf(Skin + "Title"));
    }

    [Fact]
    public void SkinShop_AdGivesGold_OrUnlocksTheVipSkin()
    {
        StartGame();
        Click("btn_skin");
        Click("Btn_Notice");
        Host.Wait(HudTests.AdWait);
        Assert.Equal(Const_Data.nViewGold, Player.m_Gold);
        Assert.Equal("金币+100", TextOf("UI_Reward(Clone)/Back/InfoText"));

        // Waiting out AdNative.LoadTime lets the slot reload before the second ad.
        Host.Wait(AdNative.LoadTime);
        Click("Btn_Right");
        Click("Btn_Notice");
        Host.Wait(HudTests.AdWait);
        Assert.False(Player.GetSkin(201).bLock);
        Assert.Equal(201, Player.m_UseVipID);
        Assert.Equal("vip_1", SpriteOf("UI_Reward(Clone)/Back/Ball/Ball"));
        // The VIP ad unlocks skin 201 and sets it as the VIP skin in use, and gold stays at one
        // ad's worth.
        Assert.Equal(Const_Data.nViewGold, Player.m_Gold);
    }

    [Fact]
    public void ScenePicker_HoldsTheGame_BuysAndUsesAScene_AndCloseRestores()
    {
        StartGame();
        Click("btn_Scene");
        Host.Wait(0.6f);
        // Opening the picker pauses the game, scales Root_Scene to 0.8 and removes Root_Ball.
        // Closing it undoes all three.
        Assert.True(Manager_Game._Instance.IsPause);
        Assert.Equal(0.8f, Manager_Game._Instance.Root_Scene.localScale.x, 3);
        Assert.Null(GameObject.Find("Root_Ball"));
        Assert.Equal("title_scene_1", SpriteOf(Scene + "Title"));

        Click(Scene + "Btn_Right");
        Assert.Equal("title_scene_2", SpriteOf(Scene + "Title"));
        // Browsing previews each scene on the plane before it is bought.
        Assert.Equal("scene_2", PlaneTexture());
        Assert.Equal("0P", Num(Scene + "ProGress/Num"));
        Assert.Equal("100", Num(Scene + "Btn_Gold/Gold"));

        Player.m_Gold = 100;
        Click(Scene + "Btn_Gold");
        Assert.Equal(0, Player.m_Gold);
        Assert.False(Player.GetSkin(302).bLock);
        Assert.True(Shown(Scene + "Btn_Use"));
        Click(Scene + "Btn_Use");
        Assert.Equal(302, Player.m_UseSceneID);
        Assert.False(Shown(Scene + "Btn_Use"));

        // The plane previews scene 3. Closing the picker restores scene 2, the scene in use,
        // rather than the one last previewed.
        Click(Scene + "Btn_Right");
        Assert.Equal("scene_3", PlaneTexture());
        Click(Scene + "Btn_Close");
        Host.Wait(0.6f);
        Assert.False(Manager_Game._Instance.IsPause);
        Assert.Equal(1f, Manager_Game._Instance.Root_Scene.localScale.x, 3);
        Assert.NotNull(GameObject.Find("Root_Ball"));
        Assert.Equal("scene_2", PlaneTexture());
    }

    [Fact]
    public void ScenePicker_ButtonsFollowTheSkin_GoldCheckAndAdCountUntilUnlock()
    {
        StartGame();
        Click("btn_Scene");
        // Scene 1 is owned and in use, so its page has no Use, progress or gold controls.
        Assert.False(Shown(Scene + "Btn_Use"));
        Assert.False(Shown(Scene + "ProGress"));
        Assert.False(Shown(Scene + "Btn_Gold"));

        // Left from the first page wraps to scene 4.
        Click(Scene + "Btn_Left");
        Assert.Equal("title_scene_4", SpriteOf(Scene + "Title"));
        Assert.True(Shown(Scene + "Btn_Gold") && Shown(Scene + "Btn_Free") && Shown(Scene + "ProGress"));
        Assert.False(Shown(Scene + "Btn_Unlock") || Shown(Scene + "Btn_Use"));

        Player.m_Gold = 299;
        Click(Scene + "Btn_Gold");
        Assert.Equal(299, Player.m_Gold);
        Assert.True(Player.GetSkin(304).bLock);

        // Starting the count at 1 means one ad brings it to 2. The shown "66P" is 2 of 3 with the
        // fraction dropped, and the next ad reaching 3 brings up Btn_Unlock.
        Player.GetSkin(304).CurCnt = 1;
        Click(Scene + "Btn_Free");
        Host.Wait(HudTests.AdWait);
        Assert.Equal("解锁次数+1", TextOf("UI_Reward(Clone)/Back/InfoText"));
        Assert.Equal("66P", Num(Scene + "ProGress/Num"));
        Assert.True(Shown(Scene + "Btn_Free"));

        Host.Wait(AdNative.LoadTime);
        Click(Scene + "Btn_Free");
        Host.Wait(HudTests.AdWait);
        // The count is now full, but the skin stays locked until Btn_Unlock is clicked.
        Assert.True(Player.GetSkin(304).bLock);
        Assert.True(Shown(Scene + "Btn_Unlock"));
        Assert.False(Shown(Scene + "Btn_Gold") || Shown(Scene + "Btn_Free"));

        Click(Scene + "Btn_Unlock");
        Assert.False(Player.GetSkin(304).bLock);
        Assert.True(Shown(Scene + "Btn_Use"));
        Assert.False(Shown(Scene + "ProGress"));

        Click(Scene + "Btn_Right");
        Assert.Equal("title_scene_1", SpriteOf(Scene + "Title"));
    }
}

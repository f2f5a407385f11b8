/*
 * Drives the pop-up windows (pause menu, task, level-up, result, reward and ad notice) through
 * GameTest helpers that find objects by name or by path under their "(Clone)" instances. Closing a
 * window takes about half a second, so tests Wait(0.6f) before asserting that it is hidden, and ad
 * rewards are awaited with HudTests.AdWait. Player fields are set directly to prepare each case.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PopupTests : GameTest
{
    [Fact]
    public void PauseMenu_TogglesFlipTheIcons_RestartStartsANewGame_ContinueCloses()
    {
        StartGame();
        Click("btn_system");
        // The "_o" and "_c" sprite suffixes show whether a setting is on or off.
        Assert.Equal("shake_o", SpriteOf("UI_System(Clone)/Back/btn_Shake"));
        Click("btn_Shake");
        Assert.False(Manager_Vib._Instance.bShakeOn);
        Assert.Equal("shake_c", SpriteOf("UI_System(Clone)/Back/btn_Shake"));
        Click("btn_music");
        Assert.False(Manater_Sound._Instance.bSoundOn);
        Assert.Equal("music_c", SpriteOf("UI_System(Clone)/Back/btn_music"));
        Click("btn_music");
        Assert.Equal("music_o", SpriteOf("UI_System(Clone)/Back/btn_music"));

        // Score and shots are set away from their defaults so that Restart's reset is visible:
        // score goes to 0 and shots go back to InitShotNum.
        Player.m_CurScore = 50;
        Player.m_Shot = 1;
        Click("btn_Restart");
        Assert.Equal(0, Player.m_CurScore);
        Assert.Equal(Const_Data.InitShotNum, Player.m_Shot);
        Host.Wait(0.6f);
        Assert.False(Shown("UI_System(Clone)"));

        Click("btn_system");
        // The shake setting is still off after the menu is reopened.
        Assert.Equal("shake_c", SpriteOf("UI_System(Clone)/Back/btn_Shake"));
        Click("btn_continue");
        Host.Wait(0.6f);
        Assert.False(Shown("UI_System(Clone)"));
    }

    [Fact]
    public void Sound_PlaysOnlyWhileOn()
    {
        StartGame();
        Click("btn_system");
        Assert.Contains("[sound] Sound_UIOpen", Host.Output);
        Click("btn_music");
        Click("btn_continue");
        Host.Wait(0.6f);
        // Output is cleared so that the first open's sound line cannot satisfy the final check,
        // which shows that a closed sound logs nothing.
        Host.Output.Clear();
        Click("btn_system");
        Assert.DoesNotContain("[sound] Sound_UIOpen", Host.Output);
    }

    [Fact]
    public void Task_BarOpensTheTask_OkStartsIt_CompleteOkBringsTheUnlockCountToItsNumber()
    {
        StartGame();
        Manager_Task._Instance.CreateNewTask();
        string desc = Manager_Task._Instance.ActTask.strDesc;
        Assert.Equal(desc, TextOf("UI_Main(Clone)/Collect/Desc/Desc"));

        Click("btn_collect");
        Assert.Equal(desc, TextOf("UI_Task(Clone)/Back/TaskInfo"));
        Assert.Equal("Btn_Ready", SpriteOf("UI_Task(Clone)/Back/Btn_OK"));
        // The OK button's position is recorded so the test can show that starting the task leaves
        // the button where it was.
        Vector3 okPos = UI("UI_Task(Clone)/Back/Btn_OK").transform.localPosition;
        Click("Btn_OK");
        Assert.Equal(okPos, UI("UI_Task(Clone)/Back/Btn_OK").transform.localPosition);
        Assert.True(Manager_Task._Instance.ActTask.bStart);
        Host.Wait(0.6f);
        Assert.False(Shown("UI_Task(Clone)"));

        // A count of 3 marks progress slots 1 to 3. Slot 4 stays hidden, and slot 5 carries the
        // reward sprite.
        UI_Task._Instance.ShowTaskComplete(3, "201/vip_1", 201);
        const string progress = "UI_Task(Clone)/Back/Progress/";
        Assert.Equal(new[] { true, true, true, false, true }, Enumerable.Range(1, 5).Select(i => Shown(progress + i + "/Ok")));
        Assert.Equal("vip_1", SpriteOf(progress + "5/Ok"));
        Assert.False(Shown("UI_Task(Clone)/Back/TaskInfo"));
        // After two OK clicks the skin's unlock count is 3 but the skin is still locked.
        Click("Btn_OK");
        Click("Btn_OK");
        Assert.Equal(3, Player.GetSkin(201).CurCnt);
        Assert.True(Player.GetSkin(201).bLock);

        Host.Wait(0.6f);
        // A count of 5 unlocks skin 201 on OK and makes it the ball skin in use.
        UI_Task._Instance.ShowTaskComplete(5, "201/vip_1", 201);
        Host.Wait(0.6f);
        Assert.True(Shown("UI_Task(Clone)"));
        Click("Btn_OK");
        Assert.False(Player.GetSkin(201).bLock);
        Assert.Equal(201, Player.GetBallSkinData().ID);
    }

    [Fact]
    public void LevelUp_ChestGivesGold_ButtonsFollow_CloseMakesANewTask()
    {
        StartGame();
        Player.m_Lv = 2;
        Player.m_CurScore = 40;
        UI_LvUp._Instance.OpenUI();
        // The window shows the level and score that were set before OpenUI.
        Assert.Equal("2", Num("UI_LvUp(Clone)/Back/Num_LV"));
        Assert.Equal("40", Num("UI_LvUp(Clone)/Back/Num_Score"));
        Host.Wait(0.6f);
        Assert.True(Shown("UI_LvUp(Clone)/Back/Type_Succes"));

        // The chest button adds 100 gold and hides the chest row. Free appears after one second
        // and Close after a further second.
        Click("Btn_2");
        Assert.Equal(100, Player.m_Gold);
        Assert.Equal("money100", Num("UI_LvUp(Clone)/Back/Num_Gold"));
        Assert.False(Shown("UI_LvUp(Clone)/Back/BtnObj"));
        Assert.False(Shown("UI_LvUp(Clone)/Back/Btn_Free"));
        Host.Wait(1);
        Assert.True(Shown("UI_LvUp(Clone)/Back/Btn_Free"));
        Assert.False(Shown("UI_LvUp(Clone)/Back/Btn_Close"));
        Host.Wait(1);
        Click("UI_LvUp(Clone)/Back/Btn_Close");
        Host.Wait(0.6f);
        Assert.False(Shown("UI_LvUp(Clone)"));
        // Closing the window creates a new task, and its description appears on the HUD bar.
        Assert.Equal(Manager_Task._Instance.ActTask.strDesc, TextOf("UI_Main(Clone)/Collect/Desc/Desc"));
    }

    [Fact]
    public void LevelUp_FreeAdGivesMoreGold()
    {
        StartGame();
        UI_LvUp._Instance.OpenUI();
        // Free is only clickable once the one-second wait after the chest has passed.
        Click("Btn_1");
        Host.Wait(1);
        Click("UI_LvUp(Clone)/Back/Btn_Free");
        Host.Wait(HudTests.AdWait);
        // The ad adds nViewGold on top of the level-up gold and closes the level-up window.
        Assert.Equal(Const_Data.GetLVUPGold() + Const_Data.nViewGold, Player.m_Gold);
        Assert.Equal("金币+100", TextOf("UI_Reward(Clone)/Back/InfoText"));
        Assert.False(Shown("UI_LvUp(Clone)"));
    }

    [Fact]
    public void GameOver_ReviveByAdGivesShotsBack_RestartStartsANewGame()
    {
        StartGame();
        // With the game stopped and no shots left, a revive ad restarts the game and the shot
        // counter shows 5x again.
        Manager_Game._Instance.GameRunning = false;
        Player.m_Shot = 0;
        UI_Result._Instance.OpenUI();
        Click("UI_Result(Clone)/Back/Btn_Free");
        Host.Wait(HudTests.AdWait);
        Assert.True(Manager_Game._Instance.GameRunning);
        Assert.Equal("5x", Num("UI_Main(Clone)/lock_Down/shotnum"));
        Assert.Equal("复活+1", TextOf("UI_Reward(Clone)/Back/InfoText"));
        Assert.False(Shown("UI_Result(Clone)"));

        Player.m_CurScore = 30;
        UI_Result._Instance.OpenUI();
        Click("Btn_Restart");
        Host.Wait(0.6f);
        Assert.Equal(0, Player.m_CurScore);
        Assert.False(Shown("UI_Result(Clone)"));
    }

    [Fact]
    public void Reward_ShowsTextOrBall_OkCloses()
    {
        StartGame();
        // In text mode the ball is hidden. In ball mode the second argument is treated as a sprite
        // name and the text is hidden.
        UI_Reward._Instance.OpenUI("text", false);
        Assert.Equal("text", TextOf("UI_Reward(Clone)/Back/InfoText"));
        Assert.False(Shown("UI_Reward(Clone)/Back/Ball"));
        Click("UI_Reward(Clone)/Back/Btn_Free");
        Host.Wait(0.6f);
        Assert.False(Shown("UI_Reward(Clone)"));

        UI_Reward._Instance.OpenUI("ball_random", true);
        Assert.Equal("ball_random", SpriteOf("UI_Reward(Clone)/Back/Ball/Ball"));
        Assert.False(Shown("UI_Reward(Clone)/Back/InfoText"));
    }

    [Fact]
    public void AdNotice_ShownWhileLoading_PlaysWhenCached_CloseCloses()
    {
        StartGame();
        // Start-up loads only the bomb and random slots. This slot is therefore still loading, so
        // the notice opens without its GO button and then plays the ad once loading ends.
        Manager_SDK._Instance.ShowRewardAd(Type_AD.AD_LvUP);
        Assert.True(Shown("UI_Notice(Clone)"));
        Assert.False(Shown("UI_Notice(Clone)/Back/Btn_GO"));
        Host.Wait(ByteDance.Union.AdNative.LoadTime + 0.1f);
        Assert.False(Shown("UI_Notice(Clone)"));
        Assert.Contains("[ad] playing REWARD_SLOT_ID_LVUP", Host.Output);

        // Waiting for the first ad to finish lets the next request open the notice again.
        Host.Wait(HudTests.AdWait);
        Manager_SDK._Instance.ShowRewardAd(Type_AD.AD_T_Skin);
        // Closing the notice cancels the pending request, so nothing plays after the load time.
        Click("UI_Notice(Clone)/Back/Btn_Close");
        Host.Wait(0.6f);
        Assert.False(Shown("UI_Notice(Clone)"));
        Host.Wait(ByteDance.Union.AdNative.LoadTime);
        Assert.DoesNotContain("[ad] playing REWARD_SLOT_ID_T_SKIN", Host.Output);
    }
}

/*
 * Tests for the main game HUD. Each test starts the game through GameTest, drives it with Click,
 * Host.Step and Host.Wait, and reads the HUD back by object paths under UI_Main(Clone). The Bomb
 * and Random buttons change the type of the one waiting ball and spend the player's stock; once
 * the stock is empty, a click goes to a rewarded ad. The remaining tests call UI_Main and
 * Format_Num directly and check the texts, sprites, fills and positions that result.
 */
using System.Linq;
using ByteDance.Union;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HudTests : GameTest
{
    const string Hud = "UI_Main(Clone)/";

    /// <summary>
    /// Single throws unless exactly one ball is in the Lay state, so a test that uses it also
    /// checks that one ball is waiting.
    /// </summary>
    static Ctr_Ball WaitingBall()
    {
        return Manager_Game._Instance.BallList.Single(b => b.BallState == Type_BallState.Lay);
    }

    [Fact]
    public void BombAndRandom_UseTheStockOncePerBall_ThenAnAdAddsOneAndTheRewardShowsIt()
    {
        // The ads are not loaded up front, so the later ad has to load and then play.
        StartGame(false);
        Player.m_BombNum = 2;

        // Two clicks on the same waiting ball spend one bomb: 2 becomes 1.
        Click("btn_Bomb");
        Click("btn_Bomb");
        Assert.Equal(Type_Ball.Bomb, WaitingBall().BallType);
        Assert.Equal(1, Player.m_BombNum);

        Click("btn_Random");
        Assert.Equal(Type_Ball.Random, WaitingBall().BallType);
        Assert.Equal(0, Player.m_RadomNum);

        // Going back to Bomb spends the last one, 1 becomes 0, so the count hides and ToNotice
        // shows in its place.
        Click("btn_Bomb");
        Assert.Equal(0, Player.m_BombNum);
        Assert.False(Shown(Hud + "lock_Down/btn_Bomb/Num"));
        Assert.True(Shown(Hud + "lock_Down/btn_Bomb/ToNotice"));

        Click("btn_Bomb");
        Assert.Equal("正在加载视频。。。", TextOf("UI_Notice(Clone)/Back/InfoText"));
        // AdWait is 2.2 + 3 + 0.3 = 5.5 s: the load, the 3 s play after which the reward comes,
        // and a margin.
        Host.Wait(AdWait);
        Assert.Equal(1, Player.m_BombNum);
        Assert.Equal("1x", Num(Hud + "lock_Down/btn_Bomb/Num"));
        Assert.Equal("ball_bomb", SpriteOf("UI_Reward(Clone)/Back/Ball/Ball"));
    }

    // An ad that is not loaded yet loads, then plays.
    internal const float AdWait = AdNative.LoadTime + RewardVideoAd.PlayTime + 0.3f;

    [Fact]
    public void BombAndRandom_DoNothingWhenTheGameIsOver_OrWithNoWaitingBall()
    {
        StartGame();
        Manager_Game._Instance.GameRunning = false;
        Click("btn_Bomb");
        // The stock stays at the 1 that a fresh game starts with.
        Assert.Equal(1, Player.m_BombNum);

        Manager_Game._Instance.GameRunning = true;
        // With the only waiting ball dead, no ball waits, so Random changes nothing.
        WaitingBall().BallState = Type_BallState.Dead;
        Click("btn_Random");
        Assert.Equal(1, Player.m_RadomNum);
        Assert.Equal(Type_Ball.Normal, Manager_Game._Instance.BallList[0].BallType);
    }

    [Fact]
    public void HudCalls_ShowTheTargetBallComboTaskGuideShotAndInfo()
    {
        StartGame();
        UI_Main main = UI_Main._Instance;

        main.ShowDestBall(13);
        Assert.Equal("13", Num(Hud + "lock_Up/Back/DestBall/Num"));
        Assert.Equal("Common/1/3", UI(Hud + "lock_Up/Back/DestBall/BallPic").GetComponent<MeshRenderer>().material.mainTexture.m_strPath);
        // The second call animates, so the new number is read 0.6 s later.
        main.ShowDestBall(14, true);
        Host.Wait(0.6f);
        Assert.Equal("14", Num(Hud + "lock_Up/Back/DestBall/Num"));

        main.PlayDHit(3);
        Assert.Equal("3x", Num(Hud + "D_Hit/Num"));

        main.SetTask(0.5f, "task");
        Assert.Equal(0.5f, UI(Hud + "Collect/btn_collect/fill").GetComponent<Image>().fillAmount);
        Assert.Equal("task", TextOf(Hud + "Collect/Desc/Desc"));
        main.HideTask();
        Assert.False(Shown(Hud + "Collect"));

        main.SetShowGuide(true);
        Assert.True(Shown(Hud + "UI_Guide"));
        // The target ball stays hidden while the guide shows, and comes back once the guide is
        // destroyed.
        Assert.False(main.IsDestBallAct());
        main.DestroyGuide();
        Assert.Null(main.transform.Find("UI_Guide"));
        Assert.True(main.IsDestBallAct());

        main.ActShot(false);
        Assert.False(Shown(Hud + "lock_Down/shotnum"));
        main.RotateShotObj(new Vector3(0, 0, 30));
        Assert.Equal(30f, UI(Hud + "lock_Down/shot").transform.localEulerAngles.z);

        main.AddOtherInfo("info");
        Assert.Equal("info", TextOf(Hud + "InfoText"));

        // Root_Dest at z 6 and Root_Born at z -6 under a camera 19.2 high on a 1080 x 1920 canvas.
        Assert.Equal(new Vector2(540, 1560), ((RectTransform)UI(Hud + "lock_Up").transform).anchoredPosition);
        // 1920 / 19.2 = 100 pixels a unit, so z 6 sits at 960 + 600 = 1560, z -6 at 960 - 600 =
        // 360, and x at half of 1080.
        Assert.Equal(new Vector2(540, 360), ((RectTransform)UI(Hud + "lock_Down").transform).anchoredPosition);
    }

    [Fact]
    public void DestBall_StaysHiddenWhileAPanelIsOpen()
    {
        StartGame();
        Click("btn_system");
        // While the system panel is open, asking to show the target ball is not enough; it shows
        // 0.6 s after Continue closes the panel.
        UI_Main._Instance.ActDestObj(true);
        Assert.False(UI_Main._Instance.IsDestBallAct());

        Click("btn_continue");
        Host.Wait(0.6f);
        Assert.True(UI_Main._Instance.IsDestBallAct());
    }

    [Fact]
    public void Numbers_ShowLettersFromTenThousand()
    {
        StartGame();
        Format_Num num = UI(Hud + "Gold/GoldNum").GetComponent<Format_Num>();

        num.ShowNum(9999, "Num_W");
        Assert.Equal("9999", Num(Hud + "Gold/GoldNum"));
        // From ten thousand on, the number is cut to whole thousands (12345 gives 12K) and then to
        // whole millions (12345678 gives 12M).
        num.ShowNum(12345, "Num_W");
        Assert.Equal("12K", Num(Hud + "Gold/GoldNum"));
        num.ShowNum(12345678, "Num_W");
        Assert.Equal("12M", Num(Hud + "Gold/GoldNum"));
        num.ShowNum_X(7, "Num_BY", "/money", true);
        Assert.Equal("money7", Num(Hud + "Gold/GoldNum"));

        Player.m_Gold = 480;
        UI_Main._Instance.RefreshUI(Type_MainUI.Type_Gold);
        Host.Step();
        // The gold count moves toward the new value over time: one step later it is not 480 yet,
        // and after 1 s it is.
        Assert.NotEqual("480", Num(Hud + "Gold/GoldNum"));
        Host.Wait(1);
        Assert.Equal("480", Num(Hud + "Gold/GoldNum"));
    }
}

/*
 * Covers a new player's start-up HUD, the save file and restoring from it. The save file holds one
 * JSON line per record, the player first and then each ball. Hand-written saves check how balls
 * are restored and that a save with another version is skipped. A separate process checks that a
 * save in progress at quit is finished.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartAndSaveTests : GameTest
{
    const string Hud = "UI_Main(Clone)/";

    [Fact]
    public void Start_ShowsTheNewPlayersHudAndTheSceneInUse()
    {
        StartGame();

        // These are a new player's HUD values, and a new game starts with one ball waiting to be
        // shot.
        Assert.Equal("1", Num(Hud + "lock_Up/Back/Lv_Num/LvNum"));
        Assert.Equal(0f, UI(Hud + "lock_Up/Back/Lv_Exp").GetComponent<Image>().fillAmount);
        Assert.Equal("0", Num(Hud + "Gold/GoldNum"));
        Assert.Equal("0", Num(Hud + "lock_Up/Back/Score_Cur"));
        Assert.Equal("0", Num(Hud + "lock_Up/Back/Score_Top"));
        Assert.Equal("1x", Num(Hud + "lock_Down/btn_Bomb/Num"));
        Assert.Equal("1x", Num(Hud + "lock_Down/btn_Random/Num"));
        Assert.Equal("5x", Num(Hud + "lock_Down/shotnum"));
        Assert.Equal("scene_1", PlaneTexture());
        Assert.Equal(Type_BallState.Lay, Manager_Game._Instance.BallList.Single().BallState);
    }

    [Fact]
    public void Save_HoldsThePlayerAndBalls_AndARestartRestoresThem()
    {
        StartGame();
        Player.m_Gold = 345;
        Player.m_Lv = 3;
        Player.m_CurExp = 150;
        Player.m_UseSceneID = 302;
        // WaitForSave waits until a save containing the new gold has been written. Its two
        // non-empty lines are the player record and the one ball.
        string save = WaitForSave("\"m_Gold\":345");
        Assert.Equal(2, save.Split('\n').Count(l => l.Length > 0));

        Restart();
        Host.Wait(1);

        Assert.Equal("345", Num(Hud + "Gold/GoldNum"));
        Assert.Equal("3", Num(Hud + "lock_Up/Back/Lv_Num/LvNum"));
        Assert.Equal(0.5f, UI(Hud + "lock_Up/Back/Lv_Exp").GetComponent<Image>().fillAmount);
        Assert.Equal("scene_2", PlaneTexture());
        Assert.Single(Manager_Game._Instance.BallList);
    }

    [Fact]
    public void Save_UnderWayAtQuit_IsFinished()
    {
        // A new process, as a player starts and quits at once: its first save is still being written.
        System.Diagnostics.Process game = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(
            "mono", "\"" + Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Example.exe") + "\" \"" + SaveDir + "\"")
        { RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false });
        game.StandardInput.WriteLine("quit");
        game.StandardOutput.ReadToEnd();
        game.WaitForExit();

        // Both records must be complete JSON lines, so a save cut off by the quit would fail here.
        Assert.Equal(2, File.ReadAllLines(SaveFile).Count(l => l.StartsWith("{") && l.EndsWith("}")));
    }

    /// <summary>
    /// Writes a save in the same layout as the game's: the player record first, then each ball,
    /// each as one JsonUtility line.
    /// </summary>
    void WriteSave(string version, params Data_SaveData[] balls)
    {
        Data_PlayerSaveData player = new Data_PlayerSaveData { m_Ver = version, m_bGameRun = true, m_Lv = 2, m_Gold = 77, m_Scene = 301 };
        File.WriteAllText(SaveFile, string.Concat(new object[] { player }.Concat(balls).Select(o => JsonUtility.ToJson(o) + "\n")));
    }

    [Fact]
    public void Restore_KeepsOneWaitingBall_AndMovesTheOthersOnTheTable()
    {
        // There are two waiting balls and one bomb on the table. Restore keeps one waiting ball
        // and moves the other onto the table as Dead.
        WriteSave(Const_Data.strVer,
            new Data_SaveData { BallState = (int)Type_BallState.Lay, Step = 3, PosY = -600 },
            new Data_SaveData { BallState = (int)Type_BallState.Lay, Step = 4, PosY = -600 },
            new Data_SaveData { BallState = (int)Type_BallState.Dead, BallType = (int)Type_Ball.Bomb, Step = 5, PosX = 150, PosY = 200 });
        StartGame();

        Ctr_Ball[] balls = Manager_Game._Instance.BallList.ToArray();
        Assert.Equal(3, balls.Length);
        // The kept waiting ball is the Step 3 one.
        Assert.Equal(3, balls.Single(b => b.BallState == Type_BallState.Lay).PowerNum);
        // The moved ball lands at z = -5 rather than at its saved PosY.
        Assert.Equal(-5f, balls[1].transform.position.z, 3);
        Assert.Equal(Type_BallState.Dead, balls[1].BallState);
        // Table positions are saved in hundredths: 150 and 200 become 1.5 and 2.
        Assert.Equal(new Vector3(1.5f, 0, 2), balls[2].transform.position);
        Assert.Equal(Type_Ball.Bomb, balls[2].BallType);
        Assert.Equal(77, Player.m_Gold);
    }

    [Fact]
    public void Restore_WithOnlyTableBalls_BringsANewWaitingBall()
    {
        // With no waiting ball in the save, a new one is added, making two balls.
        WriteSave(Const_Data.strVer, new Data_SaveData { BallState = (int)Type_BallState.Dead, Step = 5 });
        StartGame();

        Assert.Equal(2, Manager_Game._Instance.BallList.Count);
        Assert.Single(Manager_Game._Instance.BallList, b => b.BallState == Type_BallState.Lay);
    }

    [Fact]
    public void Restore_IgnoresASaveOfAnotherVersion()
    {
        // A save with a different m_Ver is skipped, so the player keeps default gold, level and
        // balls.
        WriteSave("0.0.1", new Data_SaveData { BallState = (int)Type_BallState.Dead, Step = 5 });
        StartGame();

        Assert.Equal(0, Player.m_Gold);
        Assert.Equal(1, Player.m_Lv);
        Assert.Single(Manager_Game._Instance.BallList);
    }
}

using System;
using System.IO;
using System.Linq;
using System.Threading;
using ByteDance.Union;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty scene with its own save folder, builds the game as the example
/// does, and ends with every object destroyed (which stops the save thread) and no script error.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string SaveDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
    protected string SaveFile { get { return Path.Combine(SaveDir, "user"); } }
    protected static Data_Player Player { get { return Manager_Game._Instance.MePlayer; } }

    protected GameTest()
    {
        Host.Reset();
        Directory.CreateDirectory(SaveDir);
        Application.persistentDataPath = SaveDir;
    }

    /// <summary>The game as the example starts it, by default also with the start's ads loaded.</summary>
    protected static void StartGame(bool bAdsLoaded = true)
    {
        GameScene.Build();
        Host.Wait(GameScene.StartTime + (bAdsLoaded ? AdNative.LoadTime : 0));
    }

    protected void Restart()
    {
        Assert.Empty(Host.Errors);
        Host.Reset();
        StartGame();
    }

    protected static void Click(string path)
    {
        Assert.True(Host.Click(path), "nothing to click at " + path);
        Host.Step();
    }

    protected static GameObject UI(string path)
    {
        return GameObject.Find("GUIRoot/Canvas_UI/Root_UI/" + path);
    }

    protected static bool Shown(string path)
    {
        return UI(path) != null;
    }

    /// <summary>What a Format_Num shows: the names of its characters' sprites, or textures.</summary>
    protected static string Num(string path)
    {
        Transform t = UI(path).transform;
        return string.Concat(Enumerable.Range(0, t.childCount).Select(t.GetChild).Where(c => c.gameObject.activeSelf)
            .Select(c => c.GetComponent<Image>() != null ? c.GetComponent<Image>().sprite.name : c.GetComponent<MeshRenderer>().material.mainTexture.name));
    }

    protected static string SpriteOf(string path)
    {
        Sprite sprite = UI(path).GetComponent<Image>().sprite;
        return sprite == null ? null : sprite.name;
    }

    protected static string TextOf(string path)
    {
        return UI(path).GetComponent<Text>().text;
    }

    protected static string PlaneTexture()
    {
        return GameObject.Find("Plane").GetComponent<MeshRenderer>().material.mainTexture.name;
    }

    /// <summary>The save thread writes every 2 s of real time: waits for a save holding the text.</summary>
    protected string WaitForSave(string text)
    {
        for (int i = 0; i < 100; i++)
        {
            try
            {
                string save = File.ReadAllText(SaveFile);
                if (save.Contains(text)) return save;
            }
            catch (IOException) { }
            Thread.Sleep(100);
        }
        throw new Exception("no save holds " + text);
    }

    public void Dispose()
    {
        string[] errors = Host.Errors.ToArray();
        Host.Reset();
        try { Directory.Delete(SaveDir, true); } catch (IOException) { }
        Assert.Empty(errors);
    }
}

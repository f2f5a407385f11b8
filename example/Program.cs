using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Starts the game (or, with the argument "entry", the demo menu), runs its first seconds,
/// then takes commands from standard input: click PATH (or a GUI button's label), wait SECONDS,
/// show, pause, resume, quit. Another argument names the save folder (default: save/ beside
/// this program).
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        bool bEntry = Array.IndexOf(args, "entry") >= 0;
        string save = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "save");
        foreach (string arg in args)
            if (arg != "entry") save = Path.GetFullPath(arg);
        Directory.CreateDirectory(save);
        Application.persistentDataPath = save;

        if (bEntry) GameScene.BuildEntry(); else GameScene.Build();
        Host.Wait(GameScene.StartTime);

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] parts = line.Trim().Split(new[] { ' ' }, 2);
            string arg = parts.Length > 1 ? parts[1].Trim() : "";
            switch (parts[0])
            {
                case "click":
                    if (!Host.Click(arg)) Console.WriteLine("nothing to click at " + arg);
                    Host.Step();
                    break;
                case "wait":
                    Host.Wait(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture));
                    break;
                case "show":
                    Console.Write(Host.Show());
                    break;
                case "pause":
                    Host.Pause(true);
                    break;
                case "resume":
                    Host.Pause(false);
                    break;
                case "quit":
                    Host.Quit();
                    return;
                case "":
                    break;
                default:
                    Console.WriteLine("commands: click PATH, wait SECONDS, show, pause, resume, quit");
                    break;
            }
        }
        Host.Quit();
    }
}

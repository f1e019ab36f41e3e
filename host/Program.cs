using System;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// The start: does the engine's part for one run of the stage. Reads the tables and saved data as
/// the logo scene would, loads the in-game scene, runs the player loop at a fixed step for the
/// seconds given, and sends OnApplicationQuit at the end so the next run continues the stage.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 60f;
        Scenes.Boot(Path.Combine(Environment.CurrentDirectory, "game.prefs"));
        Console.WriteLine(GameDataMgr.isContinueState ? "Continuing the saved stage." : "New stage.");
        Application.LoadLevel((int)GameDataMgr.Scene.Ingame);

        var thumb = new Thumb();
        int frames = (int)(seconds / Scenes.step);
        for (int i = 1; i <= frames; i++)
        {
            thumb.Move();
            Scenes.Frame();
            if (i % (int)(1f / Scenes.step) == 0)
            {
                Console.WriteLine(Scenes.Hud());
            }
        }
        Engine.SendToAll("OnApplicationQuit");
        return 0;
    }
}

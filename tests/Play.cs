using System;
using System.IO;
using UnityEngine;
using Xunit;

// The tests share one engine, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Boots the game once for the whole run the way the host does, and plays frames of it.
/// </summary>
public static class Play
{
    static bool booted;

    public static void Boot()
    {
        if (booted) return;
        booted = true;
        Scenes.Boot(Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N") + ".prefs"));
    }

    /// <summary>
    /// A fresh in-game scene with no saved stage, one frame in.
    /// </summary>
    public static void NewStage()
    {
        Boot();
        GameDataMgr.CancelIngameData();
        Scenes.Load(GameDataMgr.Scene.Ingame);
        Scenes.Frame();
    }

    /// <summary>
    /// Quits mid-stage, then continues the saved stage as the next run would, one frame in.
    /// </summary>
    public static void QuitAndContinue()
    {
        Engine.SendToAll("OnApplicationQuit");

        // A new run reads the saved stage back; the setter is private and LoadData reads the
        // prefs only before the data manager exists, so the read is put in place by reflection.
        GameDataMgr.IngameData saved = CustomMathf.DeserializeFromString<GameDataMgr.IngameData>(PlayerPrefs.GetString("IngameData"));
        typeof(GameDataMgr).GetProperty("ingameData").SetValue(null, saved);
        GameDataMgr.isContinueState = true;
        Scenes.Load(GameDataMgr.Scene.Ingame);
        Seconds(0.1f);
    }

    public static void Seconds(float seconds)
    {
        for (float time = 0f; time < seconds; time += Scenes.step)
        {
            Scenes.Frame();
        }
    }

    public static PlayerCharacter Player
    {
        get { return SingletonMonoBehaviour<PlayerMgr>.Instance.playerCharacter; }
    }

    public static NpcCharacter[] Enemies()
    {
        return EnemyMgr.AreaFindEnemys(Vector3.zero, 1000f, false);
    }
}

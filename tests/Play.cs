// Drives the real game as the start program joins it: its scene builders and prefabs, frames of a
// fixed length, and taps made with the start program's own commands.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
    static Play()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS", Path.Combine(Path.GetTempPath(), "tests-playerprefs-" + Environment.ProcessId + ".json"));
    }

    /// <summary>A new start of the program: a first launch unless keepPrefs; waits for the menu.</summary>
    public static void Start(bool keepPrefs = false)
    {
        Engine.Reset();
        if (!keepPrefs) PlayerPrefs.DeleteAll();
        StartInitialiser.isInitiate = false;
        UnityEngine.Random.InitState(7);
        Scenes.Register();
        SceneManager.LoadScene("StartScene");
        Wait(1);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }

    /// <summary>Starts a level from the level picker, as the player does, and lets the cars spawn.</summary>
    public static void Race(int level = 0)
    {
        Start();
        Tap("call LevelChange.ChangeLevel " + level + " false");
        Tap("call LevelChange.StartGame");
        Wait(1.5f);
        Assert.Equal(StartInitialiser.Instance._levelData.levelList[level].sceneName, Scene);
    }

    public static List<RCC_CarControllerV3> Bots
    {
        get { return Main3D.Instance.carsOnTrack.Select(c => c.GetComponent<RCC_CarControllerV3>()).Where(c => c.carCharacteristics.isBot).ToList(); }
    }

    /// <summary>The bots stand still and hold their fire; auto drive is off, so the player's car stands until driven.</summary>
    public static void Quiet()
    {
        Characteristics.isAutoDrive = false;
        foreach (RCC_CarControllerV3 bot in Bots)
        {
            bot.canControl = false;
            bot.carCharacteristics.dontShoot = true;
        }
    }

    /// <summary>Puts a car, standing still, at a point, heading and tilt.</summary>
    public static void Put(Component car, float x, float z, float heading = 0, float tilt = 0)
    {
        car.GetComponent<RCC_CarControllerV3>().RestartCar();
        car.transform.position = new Vector3(x, 0, z);
        car.transform.rotation = Quaternion.Euler(0, heading, tilt);
    }

    public static float Hp(Component car)
    {
        return (float)typeof(Health).GetField("health", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(car.GetComponent<Health>());
    }

    public static void Wait(float seconds) { Commands.Wait(seconds); }

    /// <summary>A typed command, as the start program takes it; it must succeed.</summary>
    public static string Tap(string command)
    {
        string result = Commands.Run(command);
        Assert.False(result.StartsWith("error") || result.StartsWith("unknown"), command + ": " + result);
        return result;
    }

    public static T Show<T>(string path) { return (T)Commands.Show(path); }

    public static string Scene { get { return SceneManager.GetActiveScene().name; } }
}

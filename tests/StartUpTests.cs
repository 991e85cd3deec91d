/*
 * Runs a real first launch by hand, resetting the engine, prefs and the init flag and stepping up
 * to 30 frames until MainMenu loads, then checks the default prefs and that all popups are hidden.
 * The second test checks that money saved before a restart with kept prefs survives it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StartUpTests
{
    [Fact]
    public void FirstLaunchLoadsStepByStepThenShowsTheMenuWithDefaults()
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        // Cleared so StartInitialiser treats this start as uninitialised.
        StartInitialiser.isInitiate = false;
        Scenes.Register();
        UnityEngine.SceneManagement.SceneManager.LoadScene("StartScene");
        string highest = "";
        for (int frame = 0; frame < 30 && Play.Scene != "MainMenu"; frame++)
        {
            Engine.Frame(1f / 30);
            var label = Object.FindObjectOfType<StartScene>()?.percentLabel;
            // Stops recording once the label reads "70%", so the assert passes if that text ever
            // showed in StartScene.
            if (label != null && Play.Scene == "StartScene" && highest != "70%") highest = label.text;
        }
        Assert.Equal("70%", highest);
        Assert.Equal("MainMenu", Play.Scene);
        Assert.Equal(200, Prefs.GetIntPrefs(Prefs.money));
        Assert.Equal(0, Prefs.GetIntPrefs(Prefs.lockLevel + 0));
        // Level 0 starts unlocked (0), levels 1 to 5 locked (1).
        Assert.All(Enumerable.Range(1, 5), i => Assert.Equal(1, Prefs.GetIntPrefs(Prefs.lockLevel + i)));
        Assert.Equal(0.5f, Prefs.GetFloatPrefs(Prefs.musicVolume));
        Assert.Equal(0.5f, Prefs.GetFloatPrefs(Prefs.soundVolume));
        Assert.Equal(1, Prefs.GetIntPrefs(Prefs.activeControl));
        Assert.All(Object.FindObjectsOfType<PopupBase>(), p => Assert.Equal(0f, p.fadeManager.alpha));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ASecondStartOnTheSameFileIsNotAFirstLaunch()
    {
        Play.Start();
        Characteristics.AddMoney(75);
        Play.Start(keepPrefs: true);
        // 200 start money plus 75 gives 275.
        Assert.Equal(275, Prefs.GetIntPrefs(Prefs.money));
    }
}

/*
 * Checks the race scene itself: spawning, bot health and weapons per level, upgrades and car
 * locks, bot targeting, the HUD timer, control layouts, pause, respawn, car change and the
 * remaining race buttons. Most tests start through Play.Race; others use Play.Start, adding Enter
 * when data saved earlier in the same session must reach the race. Private car state is read by
 * reflection, and the timer is judged in real time through RealWait because it counts with a
 * Stopwatch.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class RaceTests
{
    static Main3D Main => Main3D.Instance;
    static RCC_CarControllerV3 Player => Main.playerCar;
    static Controls Controls => Object.FindObjectOfType<Controls>();
    static string TimerText => Dashboard.Instance.activeTimerLabel.text;

    /// <summary>
    /// engineRunning is private on the car controller, so it is read by reflection.
    /// </summary>
    static bool Running(RCC_CarControllerV3 car) =>
        (bool)typeof(RCC_CarControllerV3).GetField("engineRunning", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(car);

    /// <summary>
    /// The race timer runs on a Stopwatch, so pause and windows are judged by whether it is
    /// running.
    /// </summary>
    static bool TimerRuns() => Play.Show<Stopwatch>("Timer.stopwatchP").IsRunning;

    /// <summary>Starts a level from the picker on the saved data and stops when the arena is built.</summary>
    static void Enter(int level = 0)
    {
        // Unlike Play.Race there is no Play.Start here, so upgrades and prefs from earlier in the
        // test stay; it then waits up to 100 frames of 1/30 s for Main3D to exist.
        Play.Tap("call LevelChange.ChangeLevel " + level + " false");
        Play.Tap("call LevelChange.StartGame");
        for (int i = 0; i < 100 && Main3D.Instance == null; i++) Play.Wait(1f / 30);
        Assert.NotNull(Main3D.Instance);
    }

    static void RealWait(double seconds)
    {
        // Game frames alone do not advance a Stopwatch, so frames are stepped 20 ms apart until
        // the asked number of real seconds has passed.
        var clock = Stopwatch.StartNew();
        while (clock.Elapsed.TotalSeconds < seconds)
        {
            Engine.Frame(1f / 30);
            Thread.Sleep(20);
        }
    }

    [Fact]
    public void SpawnPutsThePlayerOnItsPointAndABotOnEveryOtherThenStartsTheEngines()
    {
        Play.Start();
        Enter();
        GameObject[] points = GameObject.FindGameObjectsWithTag("startPosition");
        StartPosition own = points.Select(p => p.GetComponent<StartPosition>()).Single(p => p.isPlayerPosition);
        Assert.Equal("PlayerCar0(Clone)", Player.name);
        Assert.Equal(own.transform.position, Player.transform.position);
        // The car faces its start point's direction marker: one unit ahead of the car lies within
        // 39.01 of it.
        Assert.True(Vector3.Distance(Player.transform.position + Player.transform.forward, own.direction.transform.position) < 39.01f);
        Assert.Same(Player.transform, RCC_Camera.Instance.playerCar);
        // Every start point but the player's holds one bot; positions are compared sorted by x
        // then z, so the order of spawning does not matter.
        Assert.Equal(points.Length - 1, Play.Bots.Count);
        Assert.Equal(points.Where(p => p != own.gameObject).Select(p => p.transform.position).OrderBy(p => p.x).ThenBy(p => p.z),
            Play.Bots.Select(b => b.transform.position).OrderBy(p => p.x).ThenBy(p => p.z));
        Assert.All(Play.Bots, b =>
        {
            Assert.StartsWith("EnemyCar", b.name);
            Assert.True(b.rCC_AICarController.enabled);
            Assert.Same(Player.transform, b.rCC_AICarController.targetChase);
            Assert.NotNull(b.aI_MyController);
            // Each bot carries an active child whose name begins with RedSphere.
            Assert.Contains(Enumerable.Range(0, b.transform.childCount).Select(b.transform.GetChild), c => c.name.StartsWith("RedSphere") && c.gameObject.activeSelf);
        });
        // Engines are off at spawn and all running by 0.75 s.
        Assert.All(Main.carsOnTrack, c => Assert.False(Running(c.GetComponent<RCC_CarControllerV3>())));
        Play.Wait(0.75f);
        Assert.All(Main.carsOnTrack, c => Assert.True(Running(c.GetComponent<RCC_CarControllerV3>())));
        var music = StartInitialiser.Instance._MusicObject;
        Assert.Contains(music.currentSource.clip, music.musicsInGame);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void UpgradesBoughtInTheMenuRaiseTheNextRacesSpeedAndHealth()
    {
        Play.Race();
        // A fresh start on car 0 gives 90 × 1.1 = 99 top speed and 1000 × 1.1 = 1100 health; two
        // speed upgrades and one armor upgrade then give 90 × 1.3 and 1000 × 1.2, so each level
        // adds 0.1 to the factor.
        Assert.Equal(90 * 1.1f, Player.maxspeed, 3);
        Assert.Equal(1000 * 1.1f, Player.carHealth.maxHealth, 3);
        Play.Tap("call Main3D.ToMenu");
        Play.Wait(1.5f);
        Play.Tap("call CarDataManager.UpgradeSpeed 0");
        Play.Tap("call CarDataManager.UpgradeSpeed 0");
        Play.Tap("call CarDataManager.UpgradeArmor 0");
        // Enter keeps the session, so the upgrades just bought are in the saved data the new race
        // reads.
        Enter();
        Assert.Equal(90 * 1.3f, Player.maxspeed, 3);
        Assert.Equal(1000 * 1.2f, Player.carHealth.maxHealth, 3);
    }

    [Theory]
    [InlineData(0, 500, 700, 1)]
    [InlineData(1, 600, 800, 2)]
    [InlineData(2, 720, 960, 3)]
    [InlineData(3, 1040, 1300, 4)]
    [InlineData(4, 1400, 1680, 4)]
    [InlineData(5, 1680, 1960, 4)]
    public void BotsGetTheHealthBandAndWeaponsOfTheLevel(int level, float low, float high, int weapons)
    {
        // The allowed weapons are the first n of this list: level 0 only the minigun, levels 3 to
        // 5 all four.
        var allowed = new[] { "Minigun", "bigMinigun", "rocket1", "firegun" }.Take(weapons);
        Play.Start();
        Enter(level);
        Assert.All(Play.Bots, b =>
        {
            // The upper bound is exclusive, hence the 0.01 taken off.
            Assert.InRange(b.carHealth.maxHealth, low, high - 0.01f);
            Assert.Contains(b.carCharacteristics._type.ToString(), allowed);
        });
    }

    [Theory]
    [InlineData("Speed")]
    [InlineData("Armor")]
    [InlineData("Handing")]
    [InlineData("Damage")]
    public void EachUpgradeRaisesItsOwnLevelAndPrice(string stat)
    {
        Play.Start();
        string key = "car" + stat + "1";
        int before = PlayerPrefs.GetInt(key);
        // The price is the current level × 100. Example: at level 2 the price reads 200, and after
        // the upgrade level 3 reads 300.
        Assert.Equal((before * 100).ToString(), Play.Tap("call Characteristics.GetPrice" + stat + " 1"));
        Play.Tap("call CarDataManager.Upgrade" + stat + " 1");
        Assert.Equal(before + 1, PlayerPrefs.GetInt(key));
        Assert.Equal(((before + 1) * 100).ToString(), Play.Tap("call Characteristics.GetPrice" + stat + " 1"));
        // UpdateOldChar copies the saved levels into the car list, whose field name is built the
        // same way as the pref key.
        Play.Tap("call CarDataManager.UpdateOldChar");
        var car = StartInitialiser.Instance._carData.carList[1];
        Assert.Equal(before + 1, (int)car.GetType().GetField("car" + stat).GetValue(car));
    }

    [Fact]
    public void CarLocksAreReadAndWrittenUnderOneKey()
    {
        Play.Start();
        // Car 0 starts unlocked, cars 1 and 2 locked; the last check, after a kept-prefs restart,
        // shows the unlock was saved.
        Assert.Equal("False", Play.Tap("call CarDataManager.CheckIsLockCar 0"));
        Assert.Equal("True", Play.Tap("call CarDataManager.CheckIsLockCar 1"));
        Play.Tap("call CarDataManager.UnlockCar 1");
        Assert.Equal("False", Play.Tap("call CarDataManager.CheckIsLockCar 1"));
        Assert.Equal("True", Play.Tap("call CarDataManager.CheckIsLockCar 2"));
        Play.Tap("call CarDataManager.UnlockAllCars");
        Assert.Equal("False", Play.Tap("call CarDataManager.CheckIsLockCar 2"));
        Play.Start(keepPrefs: true);
        Assert.Equal("False", Play.Tap("call CarDataManager.CheckIsLockCar 2"));
    }

    [Fact]
    public void BotsDriveTowardsTheirTargetsAndPickAgainWithinFiveSeconds()
    {
        Play.Race();
        var bots = Play.Bots;
        foreach (var bot in bots) bot.carCharacteristics.dontShoot = true;
        var first = bots.Select(b => b.rCC_AICarController.targetChase).ToList();
        var start = bots.Select(b => b.transform.position).ToList();
        // Sum of each bot's distance to its current target, read fresh on every call.
        float Gap() => bots.Sum(b => Vector3.Distance(b.transform.position, b.rCC_AICarController.targetChase.position));
        float before = Gap();
        Play.Wait(0.5f);
        // For half a second targets stay as first chosen while the total gap shrinks by more than
        // 10 and every bot moves more than 1 unit.
        Assert.Equal(first, bots.Select(b => b.rCC_AICarController.targetChase));
        Assert.True(Gap() < before - 10, Gap() + " vs " + before);
        Assert.All(bots.Select((b, i) => Vector3.Distance(b.transform.position, start[i])), d => Assert.True(d > 1));
        var picked = new bool[bots.Count];
        // About 5.1 s in 1/30 s steps: every target must be the player, a start point or a car on
        // track, and every bot must change target at least once.
        for (float t = 0; t < 5.1f; t += 1f / 30)
        {
            Play.Wait(1f / 30);
            for (int i = 0; i < bots.Count; i++)
            {
                Transform target = bots[i].rCC_AICarController.targetChase;
                Assert.True(target == Player.transform || target.GetComponent<StartPosition>() != null || Main.carsOnTrack.Contains(target.gameObject));
                picked[i] |= target != first[i];
            }
        }
        Assert.All(picked, Assert.True);
        Transform Chased() => bots[0].rCC_AICarController.targetChase;
        // FindTarget is called up to 20 times until bot 0 chases another bot, since a pick can
        // also land on the player or a start point.
        for (int i = 0; i < 20 && !bots.Any(b => b.transform == Chased()); i++) bots[0].aI_MyController.FindTarget();
        Assert.Contains(bots, b => b.transform == Chased());
        // 1e6 damage destroys the chased bot; Unity's overloaded != treats a destroyed object as
        // null, so the last check shows bot 0 has a target that still exists 5.1 s later.
        Chased().GetComponent<Health>().TakeDamage(1e6f);
        Play.Wait(5.1f);
        Assert.True(Chased() != null);
    }

    [Fact]
    public void TheHudTimerShowsMinutesAndSecondsAndCountsRealSeconds()
    {
        Play.Start();
        Enter();
        Play.Wait(1f / 30);
        // 120 s shows as 02:00 and 125 s as 02:05.
        Assert.Equal("02:00", TimerText);
        Play.Tap("call Timer.ResetTimer");
        Play.Wait(1f / 30);
        Play.Tap("set Timer.timerValue 125");
        Play.Wait(1f / 30);
        Assert.Equal("02:05", TimerText);
        Play.Tap("call Timer.StartTimer");
        // Counts down in real seconds: after 0.5 s still 02:05, after 1.3 s 02:04; once stopped, a
        // further second changes nothing.
        RealWait(0.5);
        Assert.Equal("02:05", TimerText);
        RealWait(0.8);
        Assert.Equal("02:04", TimerText);
        Play.Tap("call Timer.StopTimer");
        RealWait(1);
        Assert.Equal("02:04", TimerText);
        Play.Tap("call Timer.StartTimer");
        // StartTimer after StopTimer runs the stopwatch again.
        Assert.True(TimerRuns());
    }

    [Fact]
    public void TheSavedLayoutIsShownAndChangeControlCyclesTheLayouts()
    {
        Play.Race();
        List<GameObject> layouts = Controls.controlsList;
        void Shows(int id, bool joystick)
        {
            Assert.Equal(id, layouts.FindIndex(l => l.activeSelf));
            Assert.Single(layouts, l => l.activeSelf);
            var layout = layouts[id].GetComponent<TypeControls>();
            // The dashboard's timer and kill labels point at the shown layout's own labels.
            Assert.Same(layout.activeTimerLabel, Dashboard.Instance.activeTimerLabel);
            Assert.Same(layout.activeKillEnemiesLabel, Dashboard.Instance.activekillEnemiesLabel);
            Assert.Equal(joystick, Controls.isJoistick);
        }
        // A fresh start shows layout 1, without joystick.
        Shows(1, false);
        Dashboard.Instance.countEnemiesKill = 2;
        Play.Tap("call Controls.ChangeControl");
        Shows(0, true);
        Play.Wait(0.3f);
        // The new layout's kill label catches up between 0.3 s and 0.6 s after the switch, not at
        // once.
        Assert.NotEqual("2", layouts[0].GetComponent<TypeControls>().activeKillEnemiesLabel.text);
        Play.Wait(0.3f);
        Assert.Equal("2", layouts[0].GetComponent<TypeControls>().activeKillEnemiesLabel.text);
        Play.Tap("call Controls.ChangeControl");
        Shows(1, false);
    }

    [Theory]
    [InlineData(typeControl.joisticRight, true, false, false)]
    [InlineData(typeControl.buttonsAutoShot, false, true, false)]
    [InlineData(typeControl.buttonAutogas, false, false, true)]
    [InlineData(typeControl.joysticStatic, true, false, false)]
    public void EachLayoutTypeSetsItsInputFlagsAndAutoGasOrAutoDriveDrivesTheCar(typeControl type, bool joystick, bool autoshot, bool autogas)
    {
        // Puts the car at the origin facing +z, standing, and reports how far along z it got half
        // a second later.
        float Ahead() { Play.Put(Player, 0, 0); Play.Wait(0.5f); return Player.transform.position.z; }
        Play.Race();
        // Before Quiet turns auto drive off, the car drives itself.
        Assert.True(Ahead() > 1);
        Play.Quiet();
        // Layout 0's type is overwritten before switching to it, so ChangeControl applies the
        // chosen type's flags.
        Controls.controlsList[0].GetComponent<TypeControls>().currentTypeControl = type;
        Play.Tap("call Controls.ChangeControl");
        Assert.Equal((joystick, autoshot, autogas), (Controls.isJoistick, Controls.autoshot, Controls.autogas));
        // With auto drive off, only the auto-gas type moves the car forward.
        Assert.Equal(autogas, Ahead() > 1);
    }

    [Fact]
    public void APickedLayoutIsSavedAndShownInTheNextRace()
    {
        Play.Race();
        Play.Tap("call Controls.ChangeControlOnPauseId 0");
        Assert.Equal(0, Prefs.GetIntPrefs(Prefs.activeControl));
        // The picked button grows to 1.1 and the other stays at 1.
        Assert.Equal(1.1f, GameObject.Find("ControlButton0").transform.localScale.x, 3);
        Assert.Equal(1f, GameObject.Find("ControlButton1").transform.localScale.x, 3);
        // The restart reloads the race, and the saved choice brings layout 0 back.
        Play.Tap("call TESTBTN.RESTART");
        Play.Wait(0.5f);
        Assert.True(Controls.controlsList[0].activeSelf);
        Assert.True(Controls.isJoistick);
        Play.Tap("call Controls.ChangeControl");
        Assert.True(Controls.controlsList[1].activeSelf);
    }

    [Fact]
    public void PauseFreezesTheRaceAndResumeGoesOn()
    {
        Play.Race();
        Play.Tap("call SettingsWindow.OpenSettings");
        // Pause sets the time scale to 0, shows the window and stops the timer; a bot's position
        // stays the same over half a second.
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(1f, SettingsWindow.Instance.fadeManager.alpha);
        Assert.False(TimerRuns());
        Vector3 bot = Play.Bots[0].transform.position;
        Play.Wait(0.5f);
        Assert.Equal(bot, Play.Bots[0].transform.position);
        Play.Tap("call SettingsWindow.CloseSettings");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0f, SettingsWindow.Instance.fadeManager.alpha);
        Assert.True(TimerRuns());
        Play.Wait(0.5f);
        // After resuming, the bots drive again.
        Assert.NotEqual(bot, Play.Bots[0].transform.position);
    }

    [Fact]
    public void RestartFromPauseReloadsTheLevelAndToMenuBringsBackTheMenuMusic()
    {
        Play.Race();
        GameObject old = Player.gameObject;
        Play.Tap("call SettingsWindow.OpenSettings");
        Play.Tap("call SettingsWindow.Restart");
        // One frame is enough to reach LoadingScene and one more second to be back in StadiumSmall
        // with a new player car; time scale is 1 and the pause window hidden, even though the
        // restart was made while paused.
        Play.Wait(1f / 30);
        Assert.Equal("LoadingScene", Play.Scene);
        Play.Wait(1);
        Assert.Equal("StadiumSmall", Play.Scene);
        // Unity's == reports the destroyed old car as null.
        Assert.True(old == null);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0f, SettingsWindow.Instance.fadeManager.alpha);
        Play.Tap("call SettingsWindow.OpenSettings");
        Play.Tap("call SettingsWindow.ToMenu");
        Play.Wait(1.5f);
        Assert.Equal("MainMenu", Play.Scene);
        Assert.Equal(1f, Time.timeScale);
        var music = StartInitialiser.Instance._MusicObject;
        // The menu track is playing again.
        Assert.Same(music.musicInMenu, music.currentSource.clip);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheRespawnWindowHidesTheCarAndTheTimerUntilClosed()
    {
        Play.Race();
        Dashboard.Instance.countEnemiesKill = 3;
        Dashboard.Instance.deathPlayerCount = 1;
        // The window shows the counters set just before, hides the car and stops the timer;
        // closing it brings the car back with its engine running and restarts the timer.
        Play.Tap("call SpawnWindow.OpenWindow");
        Assert.Equal(1f, SpawnWindow.Instance.fadeManager.alpha);
        Assert.Equal("3", SpawnWindow.Instance.killCountLabel.text);
        Assert.Equal("1", SpawnWindow.Instance.deathcountLabel.text);
        Assert.False(Player.gameObject.activeSelf);
        Assert.False(TimerRuns());
        Play.Wait(0.5f);
        Play.Tap("call SpawnWindow.CloseWindow");
        Assert.Equal(0f, SpawnWindow.Instance.fadeManager.alpha);
        Assert.True(Player.gameObject.activeSelf);
        Assert.True(Running(Player));
        Assert.True(TimerRuns());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheRespawnWindowStaysShutWhileTheCarIsDestroyed()
    {
        Play.Race();
        // With isDestroy set, the open call leaves the window hidden, the car shown and the timer
        // running.
        Player.carHealth.isDestroy = true;
        Play.Tap("call SpawnWindow.OpenWindow");
        Assert.Equal(0f, SpawnWindow.Instance.fadeManager.alpha);
        Assert.True(Player.gameObject.activeSelf);
        Assert.True(TimerRuns());
    }

    [Fact]
    public void ChangeCarSavesTheCarAndRebuildsTheLevelWithItsStats()
    {
        Play.Race();
        Play.Tap("call ChangeCarBTN#2.ChangeCar");
        Play.Wait(0.5f);
        // Button 2 saves car 2 and rebuilds the level: one car controller tagged Player, with car
        // 2's stats of 120 × 1.1 speed and 1400 × 1.2 health, and four bots.
        Assert.Equal(2, Prefs.GetIntPrefs(Prefs.currentCar));
        Assert.Equal("PlayerCar2(Clone)", Player.name);
        Assert.Single(GameObject.FindGameObjectsWithTag("Player"), g => g.GetComponent<RCC_CarControllerV3>() != null);
        Assert.Equal(120 * 1.1f, Player.maxspeed, 3);
        Assert.Equal(1400 * 1.2f, Player.carHealth.maxHealth, 3);
        Assert.Equal(4, Play.Bots.Count);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheOtherRaceButtonsAndTheMinimap()
    {
        Play.Race();
        Play.Quiet();
        Play.Tap("call Game.CloseInterface");
        Assert.False(Game.Instance.Interface.activeSelf);
        Play.Tap("call Game.OpenInterface");
        Assert.True(Game.Instance.Interface.activeSelf);
        Player.transform.position = new Vector3(5, 0, 7);
        Player.transform.rotation = Quaternion.Euler(30, 90, 70);
        // RestartCar keeps the 90° heading but zeroes pitch and roll.
        Play.Tap("call Dashboard.RestartCar");
        Assert.Equal(new Vector3(0, 90, 0), Player.transform.eulerAngles);
        Play.Wait(1f / 30);
        var minimap = Object.FindObjectOfType<MinimapCamera>().transform;
        // One frame later the minimap sits 40 units above the car's x and z, turned to its
        // heading.
        Assert.Equal(new Vector3(5, 40, 7), minimap.position);
        Assert.Equal(90f, minimap.eulerAngles.y, 1);
        Main3D before = Main;
        Play.Tap("call TESTBTN.RESTART");
        Play.Wait(0.5f);
        // A new Main3D shows the restart rebuilt the scene rather than reusing it.
        Assert.NotSame(before, Main);
        Assert.Equal("StadiumSmall", Play.Scene);
        Play.Tap("call Main3D.ToMenu");
        Play.Wait(1.5f);
        Assert.Equal("MainMenu", Play.Scene);
        Assert.Empty(Engine.Errors);
    }
}

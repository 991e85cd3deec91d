/*
 * Covers the main menu's windows: the level picker and its loading screen, settings sliders and
 * control choice, nickname and icon, the leaderboard and the no-ads offer. Tests go through Play
 * for starts, typed commands and object paths, and check labels in the "look" text or on the
 * components themselves. Many checks repeat after Play.Start(keepPrefs: true) to prove a value was
 * saved to prefs rather than only held in memory. The constructor pins LANG to English so the
 * expected texts match, and Dispose puts the earlier value back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class MenuTests : IDisposable
{
    readonly string lang = Environment.GetEnvironmentVariable("LANG");

    /// <summary>
    /// Set before any test body runs Play.Start, so every expected label in this class is the
    /// English one.
    /// </summary>
    public MenuTests() { Environment.SetEnvironmentVariable("LANG", "en_US.UTF-8"); }

    public void Dispose() { Environment.SetEnvironmentVariable("LANG", lang); }

    static LevelChange Picker => UIController.Instance.m_LevelWindow;
    /// <summary>
    /// Items are looked up by sibling index under levelItemsRoot; the picker test checks that index
    /// i lines up with levelList[i].
    /// </summary>
    static LevelItem Item(int i) => Picker.levelItemsRoot.transform.GetChild(i).GetComponent<LevelItem>();
    static List<LevelInformation> Levels => StartInitialiser.Instance._levelData.levelList;

    static float Mixer(string name)
    {
        AudioController audio = StartInitialiser.Instance._AudioController;
        (name == "musicVolume" ? audio._musicMixer : audio._soundMixer).audioMixer.GetFloat(name, out float value);
        return value;
    }

    static List<LeaderboardItem> Rows()
    {
        Transform list = Object.FindObjectOfType<LeaderboardMain>().leaderboardList.transform;
        // Rows come back in sibling order, which is the on-screen order the ranking checks rely
        // on.
        return Enumerable.Range(0, list.childCount).Select(i => list.GetChild(i).GetComponent<LeaderboardItem>()).ToList();
    }

    static void Restart(Action prefs)
    {
        // The first start clears prefs as on a first launch, prefs then changes the saved data,
        // and the second start keeps it, so the game reads the change while starting up, as on a
        // later launch.
        Play.Start();
        prefs();
        Play.Start(keepPrefs: true);
    }

    [Fact]
    public void LevelPickerListsTheLevelsAndStartsAnOpenOneThroughTheLoadingScreen()
    {
        // Setting the lock value of level index 1 to 0 opens that level, so below only items from
        // index 2 show the dark cover.
        Restart(() => Prefs.SetIntPrefs(Prefs.lockLevel + 1, 0));
        Play.Tap("call LevelChange.OpenChangeLevel");
        Assert.False(MainMenu.Instance.lightings.activeSelf);
        string screen = Play.Tap("look");
        Assert.Equal(Levels.Count, Picker.levelItemsRoot.transform.childCount);
        for (int i = 0; i < Levels.Count; i++)
        {
            Assert.Equal(Words.GetWords("level" + (i + 1)), Item(i).levelNameLabel.text);
            Assert.Contains("levelNameLabel: " + Item(i).levelNameLabel.text, screen);
            // Coming-soon items show no time; the others show the level's race seconds.
            Assert.Equal(Item(i).comingSoon ? "" : Levels[i].timeRaceSeconds.ToString(), Item(i).timeInfoLabel.text);
            Assert.Equal(Levels[i].mustKillingEnemies.ToString(), Item(i).killEnemiesInfoPanel.killCountLabel.text);
            Assert.Equal(i > 1, Item(i).darkImage.gameObject.activeSelf);
            Assert.Equal(Item(i).comingSoon, Item(i).comingSoonGameobject.activeSelf);
        }
        Assert.Contains("levelNameLabel: Stadium", screen);
        Assert.Contains("timeInfoLabel: 120", screen);

        Play.Tap("call LevelItem#1.ClickLevelItem");
        Play.Tap("call LevelChange.CloseChangeLevel");
        Assert.True(MainMenu.Instance.lightings.activeSelf);
        Play.Tap("call LevelChange.StartGame");
        var percents = new List<string>();
        var fills = new List<float>();
        // Up to 30 frames, one second of game time; each new percent text is recorded once
        // together with the fill seen in that frame.
        for (int frame = 0; frame < 30 && Play.Scene != "Parking"; frame++)
        {
            Engine.Frame(1f / 30);
            var loading = Object.FindObjectOfType<LoadingScene>();
            if (loading != null && loading.percentLabel.text != "" && !percents.Contains(loading.percentLabel.text))
            {
                percents.Add(loading.percentLabel.text);
                fills.Add(loading.loader.fillAmount);
            }
        }
        Assert.Equal("Parking", Play.Scene);
        Assert.Equal(1, Prefs.GetIntPrefs(Prefs.activeLevel));
        // At least three distinct steps, in rising numeric order once the "%" is dropped, with the
        // fill never going back and ending higher than it began.
        Assert.True(percents.Count >= 3, string.Join(",", percents));
        Assert.Equal(percents.OrderBy(p => int.Parse(p.TrimEnd('%'))), percents);
        Assert.Equal(fills.OrderBy(f => f), fills);
        Assert.True(fills.Last() > fills.First());
        Assert.Empty(Engine.Errors);
    }

    [Theory]
    [InlineData(1, false, "TO OPEN THE LEVEL, DESTROY 2 ENEMIES ON THE PREVIOUS LEVEL", false)]
    [InlineData(5, false, "COMING SOON", false)]
    [InlineData(0, false, "DESTROY 3 ENEMIES TO GET A BONUS", true)]
    [InlineData(0, true, "BONUS ALREADY RECEIVED", true)]
    public void ClickingALevelTellsItsGoalAndOnlyAnOpenOneStarts(int level, bool bonusPaid, string text, bool starts)
    {
        // bonusDisable for level 0 set to 1 marks its bonus as already paid.
        Restart(() => Prefs.SetIntPrefs(Prefs.bonusDisable + 0, bonusPaid ? 1 : 0));
        Play.Tap("call LevelChange.OpenChangeLevel");
        Play.Tap("call LevelItem#" + level + ".ClickLevelItem");
        Assert.Contains("discriptionLabel: " + text, Play.Tap("look"));
        // A half-transparent play label marks a level that cannot start.
        Assert.Equal(starts ? 1f : 0.5f, Picker.playLabelInLevelChange.color.a);
        // Only the clicked item shows its selection sprite, locked or not.
        Assert.All(Enumerable.Range(0, Levels.Count), i => Assert.Equal(i == level, Item(i).changeSprite.activeSelf));
        Play.Tap("call LevelChange.StartGame");
        Play.Wait(0.5f);
        // Locked and coming-soon levels leave the game in MainMenu; newActiveLevel stays 0 in
        // every row.
        Assert.Equal(starts ? Levels[level].sceneName : "MainMenu", Play.Scene);
        Assert.Equal(0, Prefs.GetIntPrefs(Prefs.newActiveLevel));
    }

    [Fact]
    public void SettingsSlidersReachTheMixersAtOnceAndCloseSavesThemForTheNextStart()
    {
        Play.Start();
        Play.Tap("call Settings.OpenSettings");
        string screen = Play.Tap("look");
        foreach (string label in new[] { "settingsLabel: SETTINGS", "musicLabel: MUSIC", "soundLabel: SOUND", "controlsLabel: CONTROLS" })
            Assert.Contains(label, screen);
        Play.Tap("set Settings.musicSlider 0.2");
        Play.Tap("set Settings.soundSlider 0.7");
        // Within 0.04 s the mixers already hold the new values, while the saved music volume is
        // still 0.5 until the window closes.
        Play.Wait(0.04f);
        // The expected decibels lie on one line: 0.2 gives -34 and 0.7 gives -19, 30 dB per slider
        // unit, which also puts 0.005 at -39.85 in the next test.
        Assert.Equal(-34f, Mixer("musicVolume"), 3);
        Assert.Equal(-19f, Mixer("soundVolume"), 3);
        Assert.Equal(0.5f, Prefs.GetFloatPrefs(Prefs.musicVolume));

        bool auto = Characteristics.isAutoDrive;
        // Called twice so the static auto-drive flag ends as it started and does not leak into
        // later tests.
        Play.Tap("call Settings.AutomaticDrive");
        Assert.Equal(!auto, Characteristics.isAutoDrive);
        Play.Tap("call Settings.AutomaticDrive");
        Assert.Equal(auto, Characteristics.isAutoDrive);

        Play.Tap("call Settings.CloseSettings");
        // Closing settings fades that window out and brings up the no-ads offer.
        Assert.Equal(0f, Object.FindObjectOfType<Settings>().fadeManager.alpha);
        Assert.Equal(1f, UIController.Instance.m_NoAdsWindow.fadeManager.alpha);

        // After a restart with kept prefs the mixer gets -34 at startup and the sliders reload the
        // values set before Close.
        Play.Start(keepPrefs: true);
        Assert.Equal(-34f, Mixer("musicVolume"), 3);
        Play.Tap("call Settings.OpenSettings");
        screen = Play.Tap("look");
        Assert.Contains("musicSlider: 0.2", screen);
        Assert.Contains("soundSlider: 0.7", screen);
    }

    [Theory]
    [InlineData(0.004f, -80f)]
    [InlineData(0.005f, -39.85f)]
    public void AVeryLowSliderMutesTheMixer(float slider, float decibels)
    {
        Play.Start();
        // Invariant culture keeps the decimal point a "." in the command, whatever the machine's
        // locale.
        Play.Tap("set Settings.soundSlider " + slider.ToString(System.Globalization.CultureInfo.InvariantCulture));
        Play.Wait(0.04f);
        // 0.004 lies below the cut-off and gives -80, muted; 0.005 lies above it and follows the
        // line of the settings test.
        Assert.Equal(decibels, Mixer("soundVolume"), 3);
    }

    [Fact]
    public void TheControlChosenInSettingsIsTheOneTheRaceUses()
    {
        Play.Start();
        Play.Tap("call Settings.OpenSettings");
        // Picking layout 0 enlarges its button to 1.1 while the other stays at 1 and saves
        // activeControl 0; the race must then open with the same layout, joystick input and button
        // scales.
        Play.Tap("call Settings.ChangeControlOnPauseId 0");
        var buttons = Object.FindObjectOfType<Settings>().changeBtns;
        Assert.Equal(new[] { 1.1f, 1f }, buttons.Select(b => b.transform.localScale.x));
        Assert.Equal(0, Prefs.GetIntPrefs(Prefs.activeControl));
        Play.Tap("call LevelChange.StartGame");
        Play.Wait(1.5f);
        var controls = Object.FindObjectOfType<Controls>();
        Assert.True(Controls.isJoistick);
        Assert.Equal(new[] { true, false }, controls.controlsList.Select(c => c.activeSelf));
        Assert.Equal(new[] { 1.1f, 1f }, controls.changeBtns.Select(b => b.transform.localScale.x));
    }

    [Fact]
    public void NicknameAndIconAreSavedAndShownAgainOnTheNextStart()
    {
        Play.Start();
        Play.Tap("call NickName.OpenNickNameWindow");
        // Before any name is saved the input shows the upper-case placeholder, while nickLabel
        // shows "Your nickname".
        Assert.Equal("YOUR NICKNAME", UIController.Instance.m_NameWindow.inputLabel.text);
        Play.Tap("set NickName.inputLabel Racer");
        Play.Tap("call NickIcon#2.ChangeIcon");
        // Icon index 2 is the only one marked as chosen.
        Assert.Equal(new[] { false, false, true, false }, Object.FindObjectsOfType<NickIcon>().Select(i => i.chooseIcon.activeSelf));
        Play.Tap("call NickName.CloseNickNameWindow");
        Assert.Contains("nickLabel: Racer", Play.Tap("look"));
        // Closing the nickname window also brings up the no-ads offer.
        Assert.Equal(1f, UIController.Instance.m_NoAdsWindow.fadeManager.alpha);

        Play.Start(keepPrefs: true);
        Assert.Contains("nickLabel: Racer", Play.Tap("look"));
        Assert.Equal("Racer", UIController.Instance.m_NameWindow.inputLabel.text);
        Assert.Equal(new[] { false, false, true, false }, Object.FindObjectsOfType<NickIcon>().Select(i => i.chooseIcon.activeSelf));
    }

    [Fact]
    public void AnEmptyNicknameFieldSavesThePlaceholder()
    {
        Restart(() => Prefs.SetStringPrefs(Prefs.nickName, "Racer"));
        Play.Tap("call NickName.OpenNickNameWindow");
        // Nothing follows the path, so the field is left empty.
        Play.Tap("set NickName.inputLabel ");
        Play.Tap("call NickName.CloseNickNameWindow");
        Assert.Contains("nickLabel: Your nickname", Play.Tap("look"));
        // The placeholder text itself is saved, not an empty string.
        Assert.Equal("Your nickname", Prefs.GetStringPrefs(Prefs.nickName));
    }

    [Fact]
    public void LeaderboardRanksRivalsAndThePlayerOnceAndClosingRemovesTheRows()
    {
        Restart(() =>
        {
            Prefs.SetStringPrefs(Prefs.nickName, "Racer");
            Prefs.SetIntPrefs(Prefs.allKillEnemiesCount, 150);
        });
        // Rivals come from the Leaderboard text asset; the board adds the player as one more row.
        int rivals = JsonUtility.FromJson<PlayerInformation>(Resources.Load<TextAsset>("Leaderboard").text).playerList.Count;
        // Opened twice: the second opening must show the same rows, with nothing added again.
        for (int open = 0; open < 2; open++)
        {
            Play.Tap("call LeaderboardMain.OpenLeaderboard");
            Assert.Contains("mainLabel: LEADERBOARD", Play.Tap("look"));
            List<LeaderboardItem> rows = Rows();
            Assert.Equal(rivals + 1, rows.Count);
            List<int> kills = rows.Select(r => int.Parse(r.killLabel.text)).ToList();
            Assert.Equal(kills.OrderByDescending(k => k), kills);
            for (int i = 0; i < rows.Count; i++)
            {
                Assert.Equal((i + 1).ToString(), rows[i].idlabel.text);
                // Stripes: odd indexes, the 2nd, 4th and so on, have their back image enabled.
                Assert.Equal(i % 2 == 1, rows[i].back.GetComponent<Image>().enabled);
                Assert.Equal(rows[i].player, rows[i].playerBack.activeSelf);
            }
            LeaderboardItem me = Assert.Single(rows, r => r.player);
            Assert.Equal("Racer", me.nameLabel.text);
            Assert.Equal("150", me.killLabel.text);
            // No second row carries the player's name, so the player is not also listed among the
            // rivals.
            Assert.Single(rows, r => r.nameLabel.text == "Racer");

            Play.Tap("call LeaderboardMain.CloseLeaderboard");
            Play.Wait(0.04f);
            // Closing clears the rows within 0.04 s.
            Assert.Empty(Rows());
        }
    }

    [Theory]
    [InlineData(0)]
    [InlineData(100000)]
    public void LeaderboardScrollsToThePlayersRowAFifthOfASecondAfterOpening(int kills)
    {
        Restart(() => Prefs.SetIntPrefs(Prefs.allKillEnemiesCount, kills));
        var board = Object.FindObjectOfType<LeaderboardMain>();
        // Moved off the top first so the later check can tell whether the board scrolled.
        board.scrollRect.verticalNormalizedPosition = 0.5f;
        Play.Tap("call LeaderboardMain.OpenLeaderboard");
        Play.Wait(0.1f);
        // At 0.1 s after opening nothing has moved; by 0.3 s the jump has happened.
        Assert.Equal(0.5f, board.scrollRect.verticalNormalizedPosition);
        Play.Wait(0.2f);
        List<LeaderboardItem> rows = Rows();
        int id = rows.Single(r => r.player).id;
        // With 0 kills the player ranks last, with 100000 first.
        Assert.Equal(kills == 0 ? rows.Count - 1 : 0, id);
        // The first eight rows, id 0 to 7, keep the list at the top (1); further down the position
        // is 1 - (id + 1) / count. Example: 20 rows and id 19 give 1 - 20/20 = 0, the bottom.
        Assert.Equal(id < 8 ? 1f : 1f - (id + 1f) / rows.Count, board.scrollRect.verticalNormalizedPosition, 4);
    }

    [Theory]
    [InlineData(0, 1f, 1)]
    [InlineData(1, 0f, 0)]
    public void TheNoAdsOfferIsShownAndCountedOnlyWhileAdsAreOn(int disableAds, float alpha, int counted)
    {
        Restart(() => Prefs.SetIntPrefs(Prefs.disableAds, disableAds));
        NoAdsWindow offer = UIController.Instance.m_NoAdsWindow;
        // Each tap is a place the offer can appear: opening it directly, closing settings and
        // opening the level picker. The offer is closed first so every tap starts from a hidden
        // window.
        foreach (string tap in new[] { "call NoAdsWindow.OpenNoAdsWindow", "call Settings.CloseSettings", "call LevelChange.OpenChangeLevel" })
        {
            int before = NoAdsWindow.countShowSpecialOffer;
            Play.Tap("call NoAdsWindow.CloseNoAdsWindow");
            Play.Tap(tap);
            Assert.Equal(alpha, offer.fadeManager.alpha);
            // The counter is static and carries over between tests, so only its change is checked:
            // one per showing while ads are on, none when they are off.
            Assert.Equal(before + counted, NoAdsWindow.countShowSpecialOffer);
        }
    }
}

/*
 * Checks the window shown when a race ends: its title and colour, the kill, bonus and money
 * figures, the money and unlocks saved to prefs, the step-by-step fade-in, the ad request and the
 * way back to the menu. Most tests enter a level with Play.Race and end it through Finish, which
 * quiets the bots, writes the kill counters and runs the timer out. The figures in every row fit
 * one rule: the money shown is kills times the kill pay, plus 50, plus any bonus.
 */
using UnityEngine;
using Xunit;

public class RaceEndTests
{
    /// <summary>The player's kills so far, then the countdown runs out and the window has faded in.</summary>
    static string Finish(int kills)
    {
        // Quiet first so bots neither score nor kill while the counters are written; the total and
        // the current-level counter get the same number.
        Play.Quiet();
        Play.Tap("set Dashboard.countEnemiesKill " + kills);
        Play.Tap("set Dashboard.countEnemiesKillInCurrentLevel " + kills);
        Play.Tap("set Timer.timerValue 0");
        // Three seconds lets the end window finish fading in; the fade test shows its last part
        // appearing by 2.8 s.
        Play.Wait(3);
        return Play.Tap("look");
    }

    static int Money { get { return Prefs.GetIntPrefs(Prefs.money); } }

    [Fact]
    public void LevelCompleteShowsGreenTitleUnlocksTheNextLevelAndPaysOnce()
    {
        Play.Race(0);
        string screen = Finish(2);
        Assert.Contains("titleLabel: LEVEL COMPLETE", screen);
        Assert.Contains("killsLabel: 2/2", screen);
        Assert.Contains("bonusLabel: 0", screen);
        Assert.Contains("moneyLabel: 50", screen);
        // Green title on a win; the game-over test checks the red one.
        Assert.Equal(new Color(0.1f, 0.75f, 0.1f, 1), Play.Show<Color>("OverGame.titleLabel.color"));
        Play.Wait(3);
        // 250 after this race's 50, so a fresh start's balance works out to 200.
        Assert.Equal(250, Money);
        // passedLevel for index 0 set to 1 marks it passed, and the picker then shows level 1 open
        // with its own bonus goal.
        Assert.Equal(1, Prefs.GetIntPrefs(Prefs.passedLevel + 0));
        Play.Tap("call OverGame.ToMenu");
        Play.Wait(2);
        Play.Tap("call LevelChange.OpenChangeLevel");
        Play.Tap("call LevelItem#1.ClickLevelItem");
        Assert.Contains("discriptionLabel: DESTROY 4 ENEMIES TO GET A BONUS", Play.Tap("look"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void GameOverShowsRedTitleAndUnlocksNothing()
    {
        Play.Race(0);
        Play.Tap("set Dashboard.deathPlayerCount 2");
        string screen = Finish(1);
        Assert.Contains("titleLabel: GAME OVER", screen);
        Assert.Contains("killsLabel: 1/2", screen);
        Assert.Contains("timeLabel: 2", screen);
        Assert.Contains("moneyLabel: 50", screen);
        Assert.Equal(new Color(0.8f, 0.2f, 0.1f, 1), Play.Show<Color>("OverGame.titleLabel.color"));
        Assert.Equal(250, Money);
        // A loss still pays the base 50, but level 1 stays locked (1) and level 0 is not marked
        // passed.
        Assert.Equal(1, Prefs.GetIntPrefs(Prefs.lockLevel + 1));
        Assert.Equal(0, Prefs.GetIntPrefs(Prefs.passedLevel + 0));
    }

    [Fact]
    public void BonusIsPaidTheFirstTimeOnlyAndThePickerThenSaysItWasTaken()
    {
        Play.Race(0);
        string screen = Finish(3);
        Assert.Contains("bonusLabel: 100", screen);
        Assert.Contains("moneyLabel: 150", screen);
        // The restart goes through LoadingScene, reached within 0.04 s, and back to level 0's
        // StadiumSmall within two more seconds.
        Play.Tap("call OverGame.ResartLevel");
        Play.Wait(0.04f);
        Assert.Equal("LoadingScene", Play.Scene);
        Play.Wait(2);
        Assert.Equal("StadiumSmall", Play.Scene);
        screen = Finish(3);
        Assert.Contains("bonusLabel: 0", screen);
        Assert.Contains("moneyLabel: 50", screen);
        // 200 at the start, 150 from the first finish and 50 from the second: 400.
        Assert.Equal(400, Money);
        Play.Tap("call OverGame.ToMenu");
        Play.Wait(2);
        Play.Tap("call LevelChange.OpenChangeLevel");
        Assert.Contains("discriptionLabel: BONUS ALREADY RECEIVED", Play.Tap("look"));
    }

    [Theory]
    [InlineData(2, "GAME OVER", 0, 1)]
    [InlineData(3, "LEVEL COMPLETE", 0, 0)]
    [InlineData(4, "LEVEL COMPLETE", 150, 0)]
    public void GoalsAndPayComeFromThePlayedLevel(int kills, string title, int bonus, int nextLocked)
    {
        Play.Race(1);
        // The kill pay is a static field, so it is set to 10 for easy sums and put back in finally
        // for the tests that follow.
        int pay = Characteristics.moneyForKills;
        Play.Tap("set Characteristics.moneyForKills 10");
        try
        {
            string screen = Finish(kills);
            Assert.Contains("titleLabel: " + title, screen);
            Assert.Contains("killsLabel: " + kills + "/3", screen);
            Assert.Contains("bonusLabel: " + bonus, screen);
            // Level 1 needs 3 kills and pays its 150 bonus at 4. Example: 4 kills give 4 × 10 + 50
            // + 150 = 240.
            Assert.Contains("moneyLabel: " + (kills * 10 + 50 + bonus), screen);
            // lockLevel for index 2 stays 1, locked, after a loss and becomes 0 on a win.
            Assert.Equal(nextLocked, Prefs.GetIntPrefs(Prefs.lockLevel + 2));
        }
        finally { Characteristics.moneyForKills = pay; }
    }

    [Theory]
    [InlineData(2, false)]
    [InlineData(3, true)]
    public void InterstitialIsAskedForOnlyAfterTheOfferWasShownMoreThanTwice(int offers, bool asked)
    {
        Play.Start();
        // Opening the picker is one of the taps that shows and counts the no-ads offer; two
        // showings must not lead to an ad request, three must.
        for (int i = 0; i < offers; i++)
        {
            Play.Tap("call LevelChange.OpenChangeLevel");
            Play.Tap("call LevelChange.CloseChangeLevel");
        }
        Play.Tap("call LevelChange.StartGame");
        Play.Wait(1.5f);
        // The banner flag is set true just before the end, and the end window clearing it is read
        // as the ad request.
        Play.Tap("set GoogleMobileAdsDemoScript.canShowBanner true");
        Finish(0);
        Assert.Equal(asked, !Play.Show<bool>("GoogleMobileAdsDemoScript.canShowBanner"));
    }

    [Fact]
    public void WindowFadesInStepByStepAndTakesInput()
    {
        Play.Race(0);
        Play.Quiet();
        Play.Tap("set Timer.timerValue 0");
        // At 0.25 s after the timer hits 0 nothing shows; by 1 s the title is up without the kills
        // line and the window already blocks raycasts, by 2.2 s the money line is there, and the
        // upgrade hint follows by 2.8 s.
        Play.Wait(0.25f);
        Assert.DoesNotContain("titleLabel", Play.Tap("look"));
        Play.Wait(0.75f);
        string screen = Play.Tap("look");
        Assert.Contains("titleLabel: GAME OVER", screen);
        Assert.DoesNotContain("killsLabel", screen);
        Assert.True(Play.Show<bool>("OverGame.fadeManager.blocksRaycasts"));
        Play.Wait(1.2f);
        screen = Play.Tap("look");
        Assert.Contains("moneyLabel: 50", screen);
        Assert.DoesNotContain("upgradeCarText", screen);
        Play.Wait(0.6f);
        Assert.Contains("upgradeCarText: UPGRADE YOUR CAR", Play.Tap("look"));
    }

    [Fact]
    public void ToMenuReturnsToTheMenuWithMenuMusicAndTimeRunning()
    {
        Play.Race(0);
        Finish(0);
        Play.Tap("call OverGame.ToMenu");
        Play.Wait(0.04f);
        Assert.Equal("LoadingScene", Play.Scene);
        Play.Wait(2);
        Assert.Equal("MainMenu", Play.Scene);
        // Time runs at normal speed again and the menu track is playing.
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("musicInMenu", Play.Show<AudioClip>("MusicObject.currentSource.clip").name);
    }
}

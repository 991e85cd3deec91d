/*
 * Drives shop purchases, the cheat presses, ad calls and price labels through Play.Tap, then
 * checks the saved money and flags, the purchase events raised, and the lines the game and ads
 * printed. Log and Events capture output and events around one action. Both restore the shared
 * static state in finally, so a failing test leaves no redirected console or stray handlers
 * behind. Most tests begin with Play.Start, and Events can wrap Log so that one tap is captured
 * both ways.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

public class ShopTests
{
    /// <summary>
    /// Reads the saved money pref, so asserts see what was persisted and not some in-memory total.
    /// </summary>
    static int Money { get { return Prefs.GetIntPrefs(Prefs.money); } }

    /// <summary>What the game and the ads printed while act ran.</summary>
    static string Log(Action act)
    {
        // Kept so finally can put the real console back even if act throws; otherwise later output
        // would go to this StringWriter.
        TextWriter console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try { act(); }
        finally { Console.SetOut(console); }
        return log.ToString();
    }

    /// <summary>
    /// Escaping makes the line match literally, so the colon and spaces in it are not read as
    /// pattern syntax; "Ad destroyed: banner" printed twice gives 2.
    /// </summary>
    static int Count(string log, string line) { return Regex.Matches(log, Regex.Escape(line)).Count; }

    /// <summary>The purchase events raised while act ran, by name.</summary>
    static List<string> Events(Action act)
    {
        var heard = new List<string>();
        // Each handler appends a fixed name, so the list shows both which events fired and in what
        // order.
        InappController.Inapp first = () => heard.Add("first"), second = () => heard.Add("second"), noads = () => heard.Add("noads"),
            noads2 = () => heard.Add("noads2"), all = () => heard.Add("all"), weapons = () => heard.Add("allweapon");
        InappController.firstInappEvent += first;
        InappController.secondInappEvent += second;
        InappController.noadsInappEvent += noads;
        InappController.noadsInappEvent2 += noads2;
        InappController.allInappEvent += all;
        InappController.allweaponInappEvent += weapons;
        try { act(); }
        finally
        {
            // The events are static and outlive the test, so the handlers must come off here or
            // later tests would hear them.
            InappController.firstInappEvent -= first;
            InappController.secondInappEvent -= second;
            InappController.noadsInappEvent -= noads;
            InappController.noadsInappEvent2 -= noads2;
            InappController.allInappEvent -= all;
            InappController.allweaponInappEvent -= weapons;
        }
        return heard;
    }

    /// <summary>
    /// Per row: money is the expected gain over start money, flags the prefs that must read 1,
    /// events the expected event order, and adsGone whether both banner and interstitial get
    /// destroyed.
    /// </summary>
    [Theory]
    [InlineData("call InappController.Buy 0", 500, "", "first", false)]
    [InlineData("call InappController.Buy 1", 1000, "", "second", false)]
    [InlineData("call InappController.Buy 3", 0, "nonConsInapp2 allWeapon", "allweapon", false)]
    [InlineData("call InappController.Buy 4", 500, "nonConsInapp1 disableAds", "noads", true)]
    [InlineData("call DeleteAdsTest.OnClick", 0, "nonConsInapp1 nonConsInapp2 nonConsInapp3 allWeapon allCars disableAds fullPack", "noads2 all allweapon", true)]
    public void EachPurchaseGrantsItsItemsRaisesItsEventsAndPlaysTheShopSound(string tap, int money, string flags, string events, bool adsGone)
    {
        Play.Start();
        Assert.False(StartInitialiser.Instance._InappController.OpenAllWeapon);
        Assert.Equal(0, Prefs.GetIntPrefs(Prefs.allWeapon));
        string log = "";
        List<string> heard = Events(() => log = Log(() => Play.Tap(tap)));
        Assert.Equal(Characteristics.startMoney + money, Money);
        // RemoveEmptyEntries turns the empty string into no flags, so rows with no flags skip the
        // check of set flags.
        string[] set = flags.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        Assert.All(set, flag => Assert.Equal(1, Prefs.GetIntPrefs(flag)));
        // Of the four purchase flags, those not granted must stay 0; with Buy 0 all four are
        // checked.
        Assert.All(new[] { Prefs.nonConsInapp1, Prefs.nonConsInapp2, Prefs.nonConsInapp3, Prefs.fullPack }.Except(set), flag => Assert.Equal(0, Prefs.GetIntPrefs(flag)));
        // Order matters: the DeleteAdsTest row expects noads2, then all, then allweapon.
        Assert.Equal(events.Split(' '), heard);
        // The product is 1 only when each destroy line appears exactly once (1 × 1); if either is
        // missing it is 0 (1 × 0).
        Assert.Equal(adsGone ? 1 : 0, Count(log, "Ad destroyed: banner") * Count(log, "Ad destroyed: interstitial"));
        AudioSource shop = StartInitialiser.Instance._AudioController.shopSuccessSource;
        Assert.True(shop.isPlaying && shop.clip == StartInitialiser.Instance._AudioController.shopSuccessClip);
    }

    [Fact]
    public void RemovingAdsAgainPaysNoSecondBonus()
    {
        Play.Start();
        List<string> heard = Events(() =>
        {
            // The second purchase still raises noads, but the money assert shows the remove-ads
            // bonus is paid only once.
            Play.Tap("call InappController.Buy 4");
            Play.Tap("call InappController.Buy 4");
        });
        Assert.Equal(Characteristics.startMoney + Characteristics.bonusMoneyOnRemoveAds, Money);
        Assert.Equal(new[] { "noads", "noads" }, heard);
    }

    [Fact]
    public void TenPressesBeforeTheTimerRunsOutGrantMoneyAndNoAds()
    {
        Play.Start();
        // These nine presses expire during the 17-second wait, as the unchanged money shows.
        for (int i = 0; i < 9; i++) Play.Tap("call Cheat.OnPress true");
        Play.Wait(17);
        Assert.Equal(Characteristics.startMoney, Money);
        for (int i = 0; i < 9; i++) Play.Tap("call Cheat.OnPress true");
        // A false press does not complete the count, so money is still unchanged after it.
        Play.Tap("call Cheat.OnPress false");
        Assert.Equal(Characteristics.startMoney, Money);
        // The tenth true press grants 10000000 plus the remove-ads bonus and sets disableAds.
        Play.Tap("call Cheat.OnPress true");
        Assert.Equal(Characteristics.startMoney + 10000000 + Characteristics.bonusMoneyOnRemoveAds, Money);
        Assert.Equal(1, Prefs.GetIntPrefs(Prefs.disableAds));
    }

    [Theory]
    [InlineData(0, 1)]
    [InlineData(1, 0)]
    public void AnInterstitialShowsOnlyNinetySecondsAfterStartOrTheLastOneAndOnlyWithAdsOn(int disableAds, int shows)
    {
        Play.Start();
        // Set before a restart that keeps prefs, so startup reads it; disableAds 0 expects one of
        // each ad, 1 expects none.
        PlayerPrefs.SetInt(Prefs.disableAds, disableAds);
        string log = Log(() =>
        {
            // Tapped right after startup, before ninety seconds have passed, so no interstitial
            // may show even though one loaded.
            Play.Start(keepPrefs: true);
            Play.Tap("call GoogleMobileAdsDemoScript.ShowInterstitial");
            Commands.Wait(89, 1);
            Play.Tap("call InappController.FailInapp");
        });
        Assert.Equal(1, Count(log, "Ads initialised"));
        Assert.Equal(shows, Count(log, "load bottom banner"));
        Assert.Equal(shows, Count(log, "Ad shown: banner"));
        Assert.Equal(shows, Count(log, "HandleInterstitialLoaded"));
        Assert.Equal(0, Count(log, "Ad shown: interstitial"));
        log = Log(() =>
        {
            // Past the ninety-second mark the first ShowInterstitial shows, and the one tapped
            // after the following wait does not, so only one show is counted in this block.
            Commands.Wait(2, 1);
            Play.Tap("call InappController.FailInapp");
            Play.Tap("call GoogleMobileAdsDemoScript.ShowInterstitial");
            Commands.Wait(89, 1);
            Play.Tap("call GoogleMobileAdsDemoScript.ShowInterstitial");
        });
        Assert.Equal(shows, Count(log, "Ad shown: interstitial"));
        Assert.Equal(shows, Count(log, "HandleInterstitialClosing"));
        log = Log(() =>
        {
            // Another short wait passes ninety seconds since the last show, so the next call shows
            // again.
            Commands.Wait(2, 1);
            Play.Tap("call GoogleMobileAdsDemoScript.ShowInterstitial");
        });
        Assert.Equal(shows, Count(log, "Ad shown: interstitial"));
    }

    [Fact]
    public void BannerInterstitialAndRewardedVideoCallsActOnTheCurrentAds()
    {
        Play.Start();
        int rewards = 0;
        // Counts rewards, so two ShowRewardBasedVideo calls can be checked to pay out once; the
        // second only logs that the video is not ready.
        EventHandler<Reward> rewarded = (sender, reward) => rewards++;
        RewardBasedVideoAd.Instance.OnAdRewarded += rewarded;
        string log;
        try
        {
            log = Log(() =>
            {
                foreach (string call in new[] { "HideBanner", "CloseBanner", "CloseInterstitial", "ShowRewardBasedVideo", "ShowRewardBasedVideo" })
                    Play.Tap("call GoogleMobileAdsDemoScript." + call);
            });
        }
        finally { RewardBasedVideoAd.Instance.OnAdRewarded -= rewarded; }
        // Each action must be logged exactly once.
        foreach (string line in new[] { "Ad hidden: banner", "Ad destroyed: banner", "Ad destroyed: interstitial", "Ad shown: rewarded video", "Reward based video ad is not ready yet" })
            Assert.Equal(1, Count(log, line));
        Assert.Equal(1, rewards);
    }

    [Theory]
    [InlineData(0, "0")]
    [InlineData(1234567, "1 234 567")]
    public void PriceLabelsGroupDigitsInThrees(int price, string text)
    {
        // A fresh object with a Text component; PriceLabel is given the GameObject and writes into
        // that label, e.g. 1234567 becomes "1 234 567".
        var label = new GameObject("price").AddComponent<UnityEngine.UI.Text>();
        ConvertString.PriceLabel(label.gameObject, price);
        Assert.Equal(text, label.text);
    }
}

/*
 * Sets up Google Mobile Ads and manages a bottom banner, an interstitial and a rewarded video.
 * Init starts the SDK and then calls StartRequest, which loads all three ad kinds and shows the
 * banner unless the disableAds preference is 1. Interstitials are gated by canShowBanner. That
 * flag is cleared when ads start or an interstitial is shown, and set again by a 90-second
 * coroutine, so at most one interstitial appears per cooldown. Closing an interstitial is passed
 * on to MyEventManager; the other ad events are only logged.
 */
using System;
using System.Collections;
using GoogleMobileAds;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;

public class GoogleMobileAdsDemoScript : MonoBehaviour
{
    public BannerView bannerView;
    public InterstitialAd interstitial;
    private RewardBasedVideoAd rewardBasedVideo;
    /// <summary>
    /// Cooldown in seconds between interstitials, used by DelayIntrstittial.
    /// </summary>
    private float timeDelayInterstitial = 90;
    private bool rewardBasedEventHandlersSet;
    private static string outputMessage = string.Empty;
     /// <summary>
     /// Gates interstitials, not the banner: ShowInterstitial shows one only while this is true.
     /// </summary>
     public bool canShowBanner;
    /// <summary>
    /// Write-only; nothing in this class reads outputMessage.
    /// </summary>
    public static string OutputMessage
    {
        set { outputMessage = value; }
    }
    private bool toShow = true;
    public void StartRequest()
    {
        if (Prefs.GetIntPrefs(Prefs.disableAds) != 1)
        {
            // Clearing the flag and starting the cooldown means no interstitial can show in the
            // first 90 seconds after ads start.
            canShowBanner = false;
            request();
            bannerView.Show();
            StartCoroutine(DelayIntrstittial());
        }
    }

    IEnumerator ShowBottomBanner()
    {
        yield return new WaitForSeconds(1f);
        bannerView.Show();
        print("show bottom banner ");
    }

    public void Init()
    {
        // The SDK is initialized before StartRequest, which creates and loads the ad objects.
        string appID = "ca-app-pub-0000000000000000~0000000000";
        // Initialize the Google Mobile Ads SDK.
     

        MobileAds.Initialize(appID);

        StartRequest();
        // Resets the special-offer counter kept on NoAdsWindow each time ads are initialized.
        NoAdsWindow.countShowSpecialOffer = 0;
    }

    IEnumerator IERequestBanner()
    {

        // Each pass reloads and shows the banner and waits 10 seconds. If ads are still enabled,
        // it then starts a fresh copy of itself, so the refresh repeats every 10 seconds until
        // disableAds becomes 1.
        if (Prefs.GetIntPrefs(Prefs.disableAds) != 1)
        {
            request();
            bannerView.Show();
        }
        yield return new WaitForSeconds(10f);
        if (Prefs.GetIntPrefs(Prefs.disableAds) != 1)
        {
            StartCoroutine(IERequestBanner());
            print("request");
        }
    }

 

    /// <summary>
    /// Hides and destroys the current banner and destroys the interstitial; both fields must
    /// already hold objects, which request sets up.
    /// </summary>
    public void DestroyBanners()
    {
        StopCoroutine(IERequestBanner());
        bannerView.Hide();
        bannerView.Destroy();
        interstitial.Destroy();
        StopCoroutine(IERequestBanner());
    }
    /// <summary>
    /// Each call builds a new BannerView and InterstitialAd, assigns them to the fields, and
    /// reloads the shared rewarded-video instance.
    /// </summary>
    public void request()
    {
        RequestBanner();
        RequestInterstitial();
        RequestRewardBasedVideo();
    }
    private void RequestBanner()
    {
        string adUnitId = "ca-app-pub-0000000000000000/0000000001";
       
        // Anchors the banner to the bottom of the screen at the standard banner size.
        this.bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Bottom);

        // Called when an ad request has successfully loaded.
        this.bannerView.OnAdLoaded += this.HandleAdLoaded;
        // Called when an ad request failed to load.
        this.bannerView.OnAdFailedToLoad += this.HandleAdFailedToLoad;
        // Called when an ad is clicked.
        this.bannerView.OnAdOpening += this.HandleAdOpened;
        // Called when the user returned from the app after an ad click.
        this.bannerView.OnAdClosed += this.HandleAdClosed;
        // Called when the ad click caused the user to leave the application.
        this.bannerView.OnAdLeavingApplication += this.HandleAdLeftApplication;

        this.bannerView.LoadAd(createAdRequest());
        print("load bottom banner");
    }

    private void RequestInterstitial()
    {
        string adUnitId = "ca-app-pub-0000000000000000/0000000002";
        

        // Initialize an InterstitialAd.
        this.interstitial = new InterstitialAd(adUnitId);
        // Called when an ad request has successfully loaded.
        this.interstitial.OnAdLoaded += this.HandleInterstitialLoaded;
        // Called when an ad request failed to load.
        this.interstitial.OnAdFailedToLoad += this.HandleInterstitialFailedToLoad;
        // Called when an ad is clicked.
        this.interstitial.OnAdOpening += this.HandleInterstitialOpened;

        // Called when the user returned from the app after an ad click.
        this.interstitial.OnAdClosed += this.HandleInterstitialClosed;
        // OnAdClosed gets two handlers; HandleInterstitialClosing is the one that notifies the
        // rest of the game.
        this.interstitial.OnAdClosed += this.HandleInterstitialClosing;

        // Called when the ad click caused the user to leave the application.
        this.interstitial.OnAdLeavingApplication += this.HandleInterstitialLeftApplication;
        // Load an interstitial ad



        this.interstitial.LoadAd(createAdRequest());
    }
    private void RequestRewardBasedVideo()
    {
        string adUnitId = "ca-app-pub-0000000000000000/0000000003";

        

        // RewardBasedVideoAd.Instance is one shared object, so it is reloaded on every request
        // while its handler is attached only once, guarded by rewardBasedEventHandlersSet. Unlike
        // the other two ad kinds, it loads with a plain request rather than createAdRequest.
        rewardBasedVideo = RewardBasedVideoAd.Instance;
        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();
        // Load the rewarded video ad with the request.
        this.rewardBasedVideo.LoadAd(request, adUnitId);

        if (!rewardBasedEventHandlersSet)
        {
            this.rewardBasedVideo.OnAdRewarded += this.HandleRewardBasedVideoRewarded;
            rewardBasedEventHandlersSet = true;
        }
    }
    /// <summary>
    /// Reward callback of the rewarded video, attached once in RequestRewardBasedVideo; it reads
    /// the reward type and amount.
    /// </summary>
    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        string type = args.Type;
        double amount = args.Amount;
    }

    // Returns an ad request with custom ad targeting.
    private AdRequest createAdRequest()
    {


        // Builds the request used for banner and interstitial loads, adding test devices, a
        // keyword, targeting values and an extra parameter on top of the defaults.
        return new AdRequest.Builder()
            .AddTestDevice(AdRequest.TestDeviceSimulator)
            .AddTestDevice("0123456789ABCDEF0123456789ABCDEF")
            .AddKeyword("game")
            .SetGender(Gender.Male)
            .SetBirthday(new DateTime(1985, 1, 1))
            .TagForChildDirectedTreatment(false)
            .AddExtra("color_bg", "9B30FF")
            .Build();
    }

  

    public void HideBanner()
    {
        bannerView.Hide();
    }

    public void CloseBanner()
    {
        bannerView.Destroy();
    }

    public void CloseInterstitial()
    {
        interstitial.Destroy();
    }


    void OnApplicationPause(bool isPause)
    {
    }
    /// <summary>
    /// Does nothing when ads are disabled. A missing interstitial is requested, and one that has
    /// not finished loading is destroyed and requested again. It is shown only if it is loaded and
    /// the cooldown has ended, after which the cooldown restarts. A loaded ad that is held back by
    /// the cooldown stays loaded for the next call.
    /// </summary>
    public void ShowInterstitial()
    {
        if (Prefs.GetIntPrefs(Prefs.disableAds) != 1)
        {
            if (interstitial != null)
            {
                if (!interstitial.IsLoaded())
                {
                    interstitial.Destroy();
                    RequestInterstitial();
                }
            }
            else
            {
                RequestInterstitial();
            }
            if (canShowBanner)
            {
                if (interstitial.IsLoaded())
                {
                    interstitial.Show();
                    canShowBanner = false;
                    StartCoroutine(DelayIntrstittial());
                }
                else
                {
                    print("Interstitial is not ready yet.");
                }
            }
        }
    }

    /// <summary>
    /// Waits timeDelayInterstitial seconds (90) and then allows the next interstitial.
    /// </summary>
    IEnumerator DelayIntrstittial()
    {
        yield return new WaitForSeconds(timeDelayInterstitial);
        canShowBanner = true;
    }



    /// <summary>
    /// Shows the rewarded video only when it is loaded; otherwise it just logs, and no reward
    /// callback follows that call.
    /// </summary>
    public void ShowRewardBasedVideo()
    {
        if (this.rewardBasedVideo.IsLoaded())
        {
            this.rewardBasedVideo.Show();
        }
        else
        {
            print("Reward based video ad is not ready yet");
        }
    }

    #region BannerAdListener implementation
    /// <summary>
    /// These banner handlers only log and change no state.
    /// </summary>
    public void HandleAdLoaded(object sender, EventArgs args)
    {
        print("HandleAdLoaded event received.");
    }

    public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print("HandleFailedToReceiveAd event received with message: "
                            + args.Message);
    }

    public void HandleAdOpened(object sender, EventArgs args)
    {
        print("HandleAdOpened event received");
    }

    void HandleAdClosing(object sender, EventArgs args)
    {
        print("HandleAdClosing event received");
    }

    public void HandleAdClosed(object sender, EventArgs args)
    {
        print("HandleAdClosed event received");
    }

    public void HandleAdLeftApplication(object sender, EventArgs args)
    {
        print("HandleAdLeftApplication event received");
    }
    #endregion

    #region InterstitialAd callback handlers

    public void HandleInterstitialLoaded(object sender, EventArgs args)
    {
        print("HandleInterstitialLoaded event received.");
    }

    public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print("HandleInterstitialFailedToLoad event received with message: "
                            + args.Message);
    }

    public void HandleInterstitialOpened(object sender, EventArgs args)
    {
        print("HandleInterstitialOpened event received");
    }

    /// <summary>
    /// Sends the close notice through MyEventManager; of the interstitial handlers, only this one
    /// reaches game code.
    /// </summary>
    void HandleInterstitialClosing(object sender, EventArgs args)
    {
        MyEventManager.SendCloseInterstitial();
        print("HandleInterstitialClosing event received");
    }

    public void HandleInterstitialClosed(object sender, EventArgs args)
    {
        print("HandleInterstitialClosed event received");
     
    }

    public void HandleInterstitialLeftApplication(object sender, EventArgs args)
    {
        print("HandleInterstitialLeftApplication event received");
    }
    #endregion


}

// Stand-in for the Google Mobile Ads SDK: a full-screen interstitial ad (plain stand-in written
// from the game's calls, not the SDK's code). Show logs a line and uses the ad up, as the SDK does,
// so a new one must be loaded; with no one to look at it, the ad is closed at once (OnAdClosed).
using UnityEngine;

namespace GoogleMobileAds.Api {
    public class InterstitialAd : AdView {
        public InterstitialAd(string adUnitId) : base("interstitial", adUnitId) {
        }

        public bool IsLoaded() {
            return isLoaded;
        }

        public void Show() {
            if (isLoaded) {
                isLoaded = false;
                Debug.Log("Ad shown: interstitial " + adUnitId);
                Closed();
            }
        }
    }
}

// Stand-in for the Google Mobile Ads SDK: a full-screen interstitial ad (plain stand-in written
// from the game's calls, not the SDK's code). A load finishes at once and raises OnAdLoaded; Show
// logs a line and uses the ad up, as the SDK does, so a new one must be loaded; Destroy logs a line.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api {
    public class InterstitialAd {
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        private string adUnitId;
        private bool isLoaded;
        private bool isDestroyed;

        public InterstitialAd(string adUnitId) {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request) {
            if (isDestroyed) {
                return;
            }
            isLoaded = true;
            if (OnAdLoaded != null) {
                OnAdLoaded(this, EventArgs.Empty);
            }
        }

        public bool IsLoaded() {
            return isLoaded;
        }

        public void Show() {
            if (isLoaded) {
                isLoaded = false;
                Debug.Log("Ad shown: interstitial " + adUnitId);
            }
        }

        public void Destroy() {
            if (!isDestroyed) {
                Debug.Log("Ad destroyed: interstitial " + adUnitId);
            }
            isDestroyed = true;
            isLoaded = false;
        }
    }
}

// Stand-in for the Google Mobile Ads SDK: a banner ad (plain stand-in written from the game's
// calls, not the SDK's code). A load finishes at once and raises OnAdLoaded; Show, Hide and Destroy
// log a line.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api {
    public class BannerView {
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        private string adUnitId;
        private AdPosition position;
        private bool isLoaded;
        private bool isDestroyed;
        private bool isShown;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position) {
            this.adUnitId = adUnitId;
            this.position = position;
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

        public void Show() {
            if (isLoaded && !isDestroyed) {
                isShown = true;
                Debug.Log("Ad shown: banner " + adUnitId + " at " + position);
            }
        }

        public void Hide() {
            if (isShown) {
                isShown = false;
                Debug.Log("Ad hidden: banner " + adUnitId);
            }
        }

        public void Destroy() {
            if (!isDestroyed) {
                Debug.Log("Ad destroyed: banner " + adUnitId);
            }
            isShown = false;
            isDestroyed = true;
            isLoaded = false;
        }
    }
}

// Stand-in for the Google Mobile Ads SDK: what a banner and an interstitial share (plain stand-in
// written from the game's calls, not the SDK's code). A load finishes at once and raises
// OnAdLoaded; Destroy logs a line.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api {
    public abstract class AdView {
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        protected readonly string adUnitId;
        private readonly string kind;
        protected bool isLoaded;
        protected bool isDestroyed;

        protected AdView(string kind, string adUnitId) {
            this.kind = kind;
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

        protected void Closed() {
            if (OnAdClosed != null) {
                OnAdClosed(this, EventArgs.Empty);
            }
        }

        public void Destroy() {
            if (!isDestroyed) {
                Debug.Log("Ad destroyed: " + kind + " " + adUnitId);
            }
            isDestroyed = true;
            isLoaded = false;
        }
    }
}

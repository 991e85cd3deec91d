// Stand-in for the Google Mobile Ads SDK: the shared rewarded video ad (plain stand-in written
// from the game's calls, not the SDK's code). A load finishes at once; Show logs a line, counts
// as watched to the end and raises OnAdRewarded, and uses the ad up.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api {
    public class RewardBasedVideoAd {
        public static readonly RewardBasedVideoAd Instance = new RewardBasedVideoAd();

        public event EventHandler<Reward> OnAdRewarded;

        private string adUnitId;
        private bool isLoaded;

        private RewardBasedVideoAd() {
        }

        public void LoadAd(AdRequest request, string adUnitId) {
            this.adUnitId = adUnitId;
            isLoaded = true;
        }

        public bool IsLoaded() {
            return isLoaded;
        }

        public void Show() {
            if (!isLoaded) {
                return;
            }
            isLoaded = false;
            Debug.Log("Ad shown: rewarded video " + adUnitId);
            if (OnAdRewarded != null) {
                OnAdRewarded(this, new Reward { Type = "coins", Amount = 1 });
            }
        }
    }
}

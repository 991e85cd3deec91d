// Stand-in for the Google Mobile Ads SDK: a banner ad (plain stand-in written from the game's
// calls, not the SDK's code). Show and Hide log a line.
using UnityEngine;

namespace GoogleMobileAds.Api {
    public class BannerView : AdView {
        private AdPosition position;
        private bool isShown;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position) : base("banner", adUnitId) {
            this.position = position;
        }

        public void Show() {
            if (isLoaded && !isDestroyed) {
                isShown = true;
                Debug.Log("Ad shown: banner " + adUnitId + " at " + position);
            }
        }

        public void Hide() {
            if (isShown && !isDestroyed) {
                isShown = false;
                Debug.Log("Ad hidden: banner " + adUnitId);
            }
        }
    }
}

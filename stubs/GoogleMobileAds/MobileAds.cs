// Stand-in for the Google Mobile Ads SDK: a plain stand-in written from the game's calls, not the
// SDK's code. There is no network: loads finish at once, shown ads are logged.

namespace GoogleMobileAds.Api {
    public static class MobileAds {
        /// <summary>
        /// Nothing to set up without a network.
        /// </summary>
        public static void Initialize(string appId) {
        }
    }
}

// Stand-in for the Google Mobile Ads SDK: a plain stand-in written from the game's calls, not the
// SDK's code. There is no network: loads finish at once, shown ads are logged.
using UnityEngine;

namespace GoogleMobileAds.Api {
    public static class MobileAds {
        /// <summary>
        /// Nothing to set up without a network; the start is logged.
        /// </summary>
        public static void Initialize(string appId) {
            Debug.Log("Ads initialised: " + appId);
        }
    }
}

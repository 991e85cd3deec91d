// Stand-in for the Google Mobile Ads SDK: the small value types the game passes and receives
// (plain stand-in written from the game's calls, not the SDK's code).
using System;

namespace GoogleMobileAds.Api {
    public class AdSize {
        public static readonly AdSize Banner = new AdSize();
    }

    public enum AdPosition {
        Bottom
    }

    public enum Gender {
        Male
    }

    public class AdFailedToLoadEventArgs : EventArgs {
        public string Message { get; set; }
    }

    public class Reward : EventArgs {
        public string Type { get; set; }
        public double Amount { get; set; }
    }
}

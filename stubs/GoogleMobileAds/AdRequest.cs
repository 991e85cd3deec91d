// Stand-in for the Google Mobile Ads SDK: an ad request and its builder (plain stand-in written
// from the game's calls, not the SDK's code). The builder keeps what it is given in the request.
using System;
using System.Collections.Generic;

namespace GoogleMobileAds.Api {
    public class AdRequest {
        public const string TestDeviceSimulator = "SIMULATOR";

        private List<string> testDevices = new List<string>();
        private List<string> keywords = new List<string>();
        private Gender? gender;
        private DateTime? birthday;
        private bool? tagForChildDirectedTreatment;
        private Dictionary<string, string> extras = new Dictionary<string, string>();

        public class Builder {
            private AdRequest request = new AdRequest();

            public Builder AddTestDevice(string deviceId) {
                request.testDevices.Add(deviceId);
                return this;
            }

            public Builder AddKeyword(string keyword) {
                request.keywords.Add(keyword);
                return this;
            }

            public Builder SetGender(Gender gender) {
                request.gender = gender;
                return this;
            }

            public Builder SetBirthday(DateTime birthday) {
                request.birthday = birthday;
                return this;
            }

            public Builder TagForChildDirectedTreatment(bool tag) {
                request.tagForChildDirectedTreatment = tag;
                return this;
            }

            public Builder AddExtra(string key, string value) {
                request.extras[key] = value;
                return this;
            }

            public AdRequest Build() {
                return request;
            }
        }
    }
}

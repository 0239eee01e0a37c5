// Stand-in for the Google Mobile Ads plug-in (banner API only); it contacts nothing and only keeps the banner's state.
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
    public enum AdPosition { Top, Bottom }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public class AdRequest
    {
        public readonly List<string> testDevices = new List<string>();

        public class Builder
        {
            readonly AdRequest request = new AdRequest();
            public Builder AddTestDevice(string deviceId) { request.testDevices.Add(deviceId); return this; }
            public AdRequest Build() { return request; }
        }
    }

    public class BannerView
    {
        // The most recently made banner, for the host to show.
        public static BannerView last { get; private set; }

        public string adUnitId { get; private set; }
        public int loads { get; private set; }
        public bool shown { get; private set; }

        public BannerView(string adUnitId, AdSize size, AdPosition position)
        {
            this.adUnitId = adUnitId;
            last = this;
        }

        // Like the plug-in, a banner shows itself once an ad is loaded.
        public void LoadAd(AdRequest request)
        {
            loads++;
            shown = true;
        }

        public void Show() { shown = true; }
        public void Hide() { shown = false; }
    }
}

// Stand-in for the Google Mobile Ads plug-in (banner API only); it contacts nothing and only records calls.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace GoogleMobileAds.Api
{
    public enum AdPosition { Top, Bottom }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize(320, 50);
        public static readonly AdSize SmartBanner = new AdSize(-1, -1) { isSmartBanner = true };

        public int width { get; private set; }
        public int height { get; private set; }
        public bool isSmartBanner { get; private set; }

        public AdSize(int width, int height) { this.width = width; this.height = height; }
    }

    public class AdRequest
    {
        public ReadOnlyCollection<string> TestDevices { get; private set; }

        AdRequest(List<string> devices) { TestDevices = new List<string>(devices).AsReadOnly(); }

        public class Builder
        {
            readonly List<string> devices = new List<string>();
            public Builder() {}
            public Builder AddTestDevice(string deviceId) { devices.Add(deviceId); return this; }
            public AdRequest Build() { return new AdRequest(devices); }
        }
    }

    public class BannerView
    {
        public static BannerView last { get; private set; }

        public string adUnitId { get; private set; }
        public AdSize size { get; private set; }
        public AdPosition position { get; private set; }
        public int loads { get; private set; }
        public bool shown { get; private set; }
        public bool destroyed { get; private set; }
        public AdRequest lastRequest { get; private set; }

        public BannerView(string adUnitId, AdSize size, AdPosition position)
        {
            this.adUnitId = adUnitId;
            this.size = size;
            this.position = position;
            last = this;
        }

        // Like the plug-in, a banner shows itself once an ad is loaded.
        public void LoadAd(AdRequest request)
        {
            if (destroyed) return;
            loads++;
            lastRequest = request;
            shown = true;
        }

        public void Show() { if (!destroyed) shown = true; }
        public void Hide() { shown = false; }
        public void Destroy() { shown = false; destroyed = true; }
    }
}

// Stand-in for the Google Mobile Ads SDK, an ad service: no network and no ads. A requested
// interstitial is loaded at once; shown, it closes at once. It counts requests and shows.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class InterstitialAd
    {
        public static int requests, shows;
        bool loaded;

        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId) { }

        public void LoadAd(AdRequest request)
        {
            requests++;
            loaded = true;
        }

        public bool IsLoaded() => loaded;

        public void Show()
        {
            shows++;
            loaded = false;
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        public void Destroy() => loaded = false;
    }
}

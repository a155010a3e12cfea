// Stand-in for the Google Mobile Ads SDK: the Api types that src/GoogleMobileAds/Common names, and
// the banner and rewarded-video calls that AdmobADS makes. It reaches no network: the banner prints
// when shown or hidden, and a loaded video prints that it played and then rewards.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public enum AdPosition
    {
        Top,
        Bottom
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
    }

    public class CustomNativeEventArgs : EventArgs
    {
    }

    public class Reward : EventArgs
    {
    }

    public class BannerView
    {
        bool loaded;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
        }

        public void LoadAd(AdRequest request)
        {
            loaded = true;
        }

        public void Show()
        {
            if (loaded)
            {
                Console.WriteLine("banner: shown");
            }
        }

        public void Hide()
        {
            Console.WriteLine("banner: hidden");
        }
    }

    public class RewardBasedVideoAd
    {
        bool loaded;

        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();

        public event EventHandler<Reward> OnAdRewarded;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            loaded = true;
        }

        /// <summary>
        /// Plays a loaded video once; it has to be loaded again before the next.
        /// </summary>
        public void Show()
        {
            if (!loaded)
            {
                return;
            }
            loaded = false;
            Console.WriteLine("video: played");
            OnAdRewarded?.Invoke(this, new Reward());
        }
    }
}

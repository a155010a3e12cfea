/*
 * Loads a bottom banner and a rewarded video when the class is first used, then lets callers show
 * or hide the banner and play the video. Each reward adds HintVideo hints to the saved profile,
 * calls Hint.endVideo and requests the next video.
 */
using GoogleMobileAds.Api;

/// <summary>
/// The banner and the rewarded video; a rewarded video gives hints back.
/// </summary>
public static class AdmobADS
{
    /// <summary>
    /// Hints that one rewarded video gives.
    /// </summary>
    const int HintVideo = 3;

    const string BannerId = "ca-app-pub-3940256099942544/6300978111";
    const string VideoId = "ca-app-pub-3940256099942544/5224354917";

    static readonly BannerView banner = new BannerView(BannerId, AdSize.Banner, AdPosition.Bottom);

    static AdmobADS()
    {
        banner.LoadAd(new AdRequest.Builder().Build());
        RewardBasedVideoAd.Instance.OnAdRewarded += Rewarded;
        RewardBasedVideoAd.Instance.LoadAd(new AdRequest.Builder().Build(), VideoId);
    }

    public static void ShowBanner()
    {
        banner.Show();
    }

    public static void HideBanner()
    {
        banner.Hide();
    }

    public static void ShowVideo()
    {
        RewardBasedVideoAd.Instance.Show();
    }

    static void Rewarded(object sender, Reward reward)
    {
        BaseProfile.Instance.ValueHint += HintVideo;
        Hint.endVideo();
        // A video plays once per load, so the next ShowVideo needs this new request.
        RewardBasedVideoAd.Instance.LoadAd(new AdRequest.Builder().Build(), VideoId);
    }
}

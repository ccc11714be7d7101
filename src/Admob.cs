/*
 * Holds one app-wide AdMob interstitial that is shown at random between a finished match and the
 * next start; whether the ad is shown or skipped, control returns to
 * GameplayController.ClickStartButton.
 */
using GoogleMobileAds.Api;
using UnityEngine;

public class Admob : MonoBehaviour
{
    public static Admob instance;

    string appId = "YOUR_ADMOB_APP_ID";

    string videoId = "YOUR_INTERSTITIAL_AD_UNIT_ID";

    private BannerView bannerView;

    private InterstitialAd interstitial;

    public InterstitialAd interstitialVideo;

    void Awake()
    {
        // Only the first instance becomes the static one, and the object survives scene loads.
        if (instance == null)
        {
            instance = this;
        }
        MobileAds.Initialize(appId);
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        RequestInterstitialVideo();
        LoadVideoAd();
    }

    // Releases only the ads that exist: the scripts create no banner and no plain interstitial.
    public void CloseBanner()
    {
        bannerView?.Destroy();
        interstitial?.Destroy();
    }

    #region Interstitial Video Ad methods

    public void RequestInterstitialVideo()
    {
        interstitialVideo = new InterstitialAd(videoId);
        interstitialVideo.OnAdClosed += HandleOnAdClosed;
    }
    public void LoadVideoAd()
    {
        AdRequest request = new AdRequest.Builder()
            .Build();
        interstitialVideo.LoadAd(request);
    }

    public void HandleOnAdClosed(object sender, System.EventArgs args)
    {
        // Closing the ad starts the next match, then loads another ad for a later call.
        GameplayController.Instance.ClickStartButton();
        LoadVideoAd();
    }

    public void ShowInterstitalVideo()
    {
        // Random.Range with int bounds excludes the upper one, so i is 0 or 1 and a loaded ad
        // shows about half the time.
        int i = Random.Range(0,2);
        if (interstitialVideo.IsLoaded() && i == 1)
        {
            interstitialVideo.Show();
            return;
        }
        GameplayController.Instance.ClickStartButton();
    }

    public void Close()
    {
        bannerView?.Destroy();
        interstitial?.Destroy();
        interstitialVideo.Destroy();
    }

    #endregion
}

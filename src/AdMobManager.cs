/*
 * Runs the game's Google Mobile Ads traffic as a singleton that survives scene loads, and logs
 * Firebase Messaging token and message events. It handles a top banner, a one-shot interstitial
 * and the shared rewarded-video instance. Start initializes the SDK with m_AppID, hooks the
 * rewarded-video handlers and preloads one interstitial and one rewarded video, so both exist
 * before any Show call; the banner is only created when RequestBannerAd is called. Ads are
 * reloaded from their own close or failure callbacks. Game code follows their state through
 * _bannerLoaded, _RewardLoaded, the two Action listeners and the callback passed to ShowReward.
 */
using System;
using UnityEngine;

using GoogleMobileAds;
using GoogleMobileAds.Api;
using Firebase.Messaging;

public class AdMobManager : MonoSingleton<AdMobManager> {
    public string m_AppID;

    /// <summary>
    /// Ad unit IDs are set in the Inspector; the requests below pass only the android_* values.
    /// </summary>
    public string android_banner_id = "unexpected_platform";
    public string ios_banner_id = "unexpected_platform";
    public string android_interstitial_id = "unexpected_platform";
    public string ios_interstitial_id = "unexpected_platform";
    public string android_Rewarded_id = "unexpected_platform";
    public string ios_Rewarded_id = "unexpected_platform";

    public float _BannerHeightRatio = 0.17f;


    private GoogleMobileAds.Api.BannerView bannerView;
    private GoogleMobileAds.Api.InterstitialAd interstitialAd;
    private RewardBasedVideoAd rewardBasedVideo;

    public bool _bannerLoaded = false;
    public Action<bool> _OnBannerShowListener;

    /// <summary>
    /// Set by every ShowReward call, even one that returns false, and invoked with true when the
    /// reward event fires; it is not cleared afterwards.
    /// </summary>
    private RewardCallBack m_RewardCallBack;
    /// <summary>
    /// True from a rewarded video loading until its reward is granted; _OnLoadedRewardListener
    /// receives the same changes, true on load and false on reward.
    /// </summary>
    public bool _RewardLoaded = false;
    public Action<bool> _OnLoadedRewardListener;


    public delegate void RewardCallBack(bool _success);




    /// <summary>
    /// Clears the ad references and keeps this object alive across scene loads, so loaded ads and
    /// event hookups survive scene changes.
    /// </summary>
    void Awake() {
        interstitialAd = null;
        bannerView = null;

        DontDestroyOnLoad(this);
    }

    public void Start() {
        Firebase.Messaging.FirebaseMessaging.TokenReceived += OnTokenReceived;
        Firebase.Messaging.FirebaseMessaging.MessageReceived += OnMessageReceived;
        // The SDK must be initialized before the ad requests at the end of Start.
        MobileAds.Initialize(m_AppID);

        // RewardBasedVideoAd.Instance is one shared object, so the handlers are attached once here
        // and every rewarded load and show goes through it.
        rewardBasedVideo = RewardBasedVideoAd.Instance;

        // Called when an ad request has successfully loaded.
        rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
        // Called when an ad request failed to load.
        rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
        // Called when an ad is shown.
        rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
        // Called when the ad starts to play.
        rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
        // Called when the user should be rewarded for watching a video.
        rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
        // Called when the ad is closed.
        rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
        // Called when the ad click caused the user to leave the application.
        rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;

        this.RequestInterstitialAd();
        this.RequestReward();
    }

    public void OnTokenReceived(object sender, TokenReceivedEventArgs token) {
        Debug.Log("[ad]Received Registration Token: " + token.Token);
    }

    public void OnMessageReceived(object sender, MessageReceivedEventArgs e) {
        Debug.Log("[ad]Received a new message from: " + e.Message.From);
    }

    /// <summary>
    /// Builds a fresh standard-size top banner, loads it hidden and lets the load event show it;
    /// calling again discards the old banner along with its handlers.
    /// </summary>
    public void RequestBannerAd() {
        Debug.Log("[ad] bannerView.RequestBannerAd");
        string adUnitId = string.Empty;
        if (bannerView != null) {
            bannerView.Destroy();
            bannerView = null;
        }

        adUnitId = android_banner_id;
        bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Top);
        _bannerLoaded = false;

        // A successful load both shows the banner and reports true to the listener; no handler
        // here ever passes false.
        bannerView.OnAdLoaded += delegate (object sender, EventArgs args) {
            Debug.Log("[ad] bannerView.OnAdLoaded");
            _bannerLoaded = true;
            bannerView.Show();
            if (_OnBannerShowListener != null) {
                _OnBannerShowListener(true);
            }

        };
        bannerView.OnAdFailedToLoad += delegate (object sender, AdFailedToLoadEventArgs args) {
            Debug.Log("[ad] bannerView.OnAdFailedToLoad" + args.Message);
            _bannerLoaded = false;
        };
        bannerView.OnAdOpening += delegate (object sender, EventArgs args) {
            Debug.Log("[ad] bannerView.OnAdOpening");
        };
        bannerView.OnAdClosed += delegate (object sender, EventArgs args) {
            Debug.Log("[ad] bannerView.OnAdClosed");
        };
        bannerView.OnAdLeavingApplication += delegate (object sender, EventArgs args) {
            Debug.Log("[ad] bannerView.OnAdLeavingApplication");
        };

        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();
        // Load the banner with the request.
        bannerView.LoadAd(request);
        // Hidden right after the request, so the banner appears only once OnAdLoaded calls Show.
        bannerView.Hide();
    }

    /// <summary>
    /// Returns the pixel height of a 50 dp banner scaled by the app controller's alignment ratio:
    /// dpi/160 is the density, so at 320 dpi with ratio 1 the result is 50 × 2 × 1 = 100.
    /// </summary>
    public float Screen_Banner_Height() {
        float screen_dpi = UnityEngine.Screen.dpi / 160;    // 1dpi로 계산하려고 했으나 해상도마다 다른 결과가 나옴.
        return 50f * screen_dpi * MonoSingleton<BM_cAppController>.Instance._ScreenAlginRatio;
    }

    /// <summary>
    /// The outcome arrives through HandleRewardBasedVideoLoaded or
    /// HandleRewardBasedVideoFailedToLoad. Invoke also calls this method by name, so renaming it
    /// breaks the retry.
    /// </summary>
    public void RequestReward() {
        AdRequest request = new AdRequest.Builder().Build();
        rewardBasedVideo.LoadAd(request, android_Rewarded_id);
    }

    /// <summary>
    /// Creates a new interstitial for every request, because a shown or discarded one is destroyed
    /// rather than reused.
    /// </summary>
    private void RequestInterstitialAd() {
        interstitialAd = new InterstitialAd(android_interstitial_id);
        // Called when an ad request has successfully loaded.
        interstitialAd.OnAdLoaded += delegate (object sender, EventArgs args) {
            Debug.Log("[ad]  interstitialAd.OnAdLoaded");
        };
        // Called when an ad request failed to load.
        interstitialAd.OnAdFailedToLoad += delegate (object sender, AdFailedToLoadEventArgs args) {
            Debug.Log("[ad]interstitialAd.OnAdFailedToLoad" + args.Message);
        };
        // Called when an ad is shown.
        interstitialAd.OnAdOpening += delegate (object sender, EventArgs args) {
            Debug.Log("[ad] interstitialAd.OnAdOpening");
        };
        // Called when the ad is closed.
        interstitialAd.OnAdClosed += delegate (object sender, EventArgs args) {
            Debug.Log("[ad]  interstitialAd.OnAdClosed.");
            // Releases the in-game UI's scene hold once the ad closes, then replaces the used ad
            // with a newly loaded one.
            MonoSingleton<BM_cUI_Ingame>.Instance._StayScene = false;

            interstitialAd.Destroy();
            RequestInterstitialAd();
        };
        // Called when the ad click caused the user to leave the application.
        interstitialAd.OnAdLeavingApplication += delegate (object sender, EventArgs args) {
            Debug.Log("[ad]interstitialAd.OnAdLeavingApplication");
        };


        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();

        // Load the interstitial with the request.
        interstitialAd.LoadAd(request);
    }



    //인게임 전면광고 보이기
    public void ShowInterstitialAd() {
        Debug.Log("[ad] 전면광고출력");

        // Every path clears _StayScene: at once when no ad can be shown, or from OnAdClosed after
        // a shown ad closes.
        if (interstitialAd == null) {
            MonoSingleton<BM_cUI_Ingame>.Instance._StayScene = false;
            return;
        }

        // An ad that has not finished loading is thrown away and re-requested instead of shown.
        if (!interstitialAd.IsLoaded()) {
            interstitialAd.Destroy();
            this.RequestInterstitialAd();
            MonoSingleton<BM_cUI_Ingame>.Instance._StayScene = false;
        } else {
            interstitialAd.Show();
        }

    }

    public void HideInterstitialAd() {
        if (interstitialAd == null) {
            return;
        }
        interstitialAd.Destroy();
        RequestInterstitialAd();
    }




    /// <summary>
    /// 보상광고
    /// </summary>
    public bool ShowReward(RewardCallBack _callback) {
        Debug.Log("[ad]보상광고출력");
        m_RewardCallBack = _callback;
        // Returns false without showing when no video is ready; no reload is started from here.
        if (!rewardBasedVideo.IsLoaded()) {
            return false;
        }
        rewardBasedVideo.Show();
        return true;
    }

    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args) {
        Debug.Log("[ad]HandleRewardBasedVideoLoaded event received");
        _RewardLoaded = true;
        if (_OnLoadedRewardListener != null) {
            _OnLoadedRewardListener(true);
        }

    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args) {
        Debug.Log("[ad]HandleRewardBasedVideoFailedToLoad event received with message: " + args.Message);
        _RewardLoaded = false;

        // Each failure schedules one more attempt, so retries repeat every 10 seconds until a load
        // succeeds.
        Invoke("RequestReward", 10f); //10초 후에 요청해본다.
    }

    public void HandleRewardBasedVideoOpened(object sender, EventArgs args) {
        Debug.Log("[ad]HandleRewardBasedVideoOpened event received");
    }

    public void HandleRewardBasedVideoStarted(object sender, EventArgs args) {
        Debug.Log("[ad]HandleRewardBasedVideoStarted event received");
    }

    public void HandleRewardBasedVideoClosed(object sender, EventArgs args) {
        Debug.Log("[ad]HandleRewardBasedVideoClosed event received");
        // A new video is loaded after every close, whether or not the reward was granted.
        this.RequestReward();
    }

    public void HandleRewardBasedVideoRewarded(object sender, Reward args) {
        string type = args.Type;
        double amount = args.Amount;
        Debug.Log("[ad]HandleRewardBasedVideoRewarded event received for " + amount.ToString() + " " + type);

        // The reward amount and type are only logged; the callback receives just true.
        if (m_RewardCallBack != null)
            m_RewardCallBack(true);

        _RewardLoaded = false;

        if (_OnLoadedRewardListener != null) {
            _OnLoadedRewardListener(false);
        }

    }

    public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args) {
        Debug.Log("[ad]HandleRewardBasedVideoLeftApplication event received");
    }
}

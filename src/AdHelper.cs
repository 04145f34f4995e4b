/*
 * Wraps two ad services behind one scene singleton: on Start it initializes Unity Ads where the
 * platform supports it and preloads interstitial and banner ads through Adunion4Unity.
 * Interstitial and banner show calls return early when SaveData.showAds is false, while closing
 * banners, store links and rewarded video ignore that flag. A rewarded video reports back through
 * AdCallbackhandler, which rewards the player through GameLoop only when the video finished.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class AdHelper : MonoBehaviour
{
    private static AdHelper instance = null;

    public static AdHelper Instance
    {
        get
        {
            return instance;
        }
    }

    private void Awake()
    {
        // A second copy destroys its whole GameObject and returns, so Instance keeps pointing at
        // the first one that woke.
        if (instance != null && instance != this)
        {
            Destroy(this.gameObject);
            return;
        }
        else
        {
            instance = this;
        }
    }

    // Use this for initialization
    void Start()
    {
        LoadAllAds();
    }

    protected void LoadAllAds()
    {
        // Only the Unity Ads setup depends on platform support; the Adunion4Unity preloads below
        // run either way.
        if (Advertisement.isSupported)
        {
            Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID");
        }
        Adunion4Unity.Instance.preloadInterstitialAd();
        Adunion4Unity.Instance.preloadBannerAd();
    }

    public void StartShowInterstitialAd()
    {
        if (!SaveData.showAds)
        {
            return;
        }
    }

    public void ShowInterstitialAdAfterResult()
    {
        if (!SaveData.showAds)
        {
            return;
        }
        Adunion4Unity.Instance.showInterstitialAd("gamepause");
    }

    public void ShowInterstitialAdBeforeClose()
    {
        if (!SaveData.showAds)
        {
            return;
        }
        Adunion4Unity.Instance.showInterstitialAd("gameexit");
    }

    public void ShowInterstitialInPause()
    {
        if (!SaveData.showAds)
        {
            return;
        }
        // Passes the same placement string as ShowInterstitialAdAfterResult.
        Adunion4Unity.Instance.showInterstitialAd("gamepause");
    }

    public void ShowBannerAd()
    {
        if (!SaveData.showAds)
        {
            return;
        }
        Adunion4Unity.Instance.showBannerAd(1);
    }

    public void ShowTopBannerAd()
    {
        if (!SaveData.showAds)
        {
            return;
        }
        // Passes the same argument 1 as ShowBannerAd, so both methods make the same call.
        Adunion4Unity.Instance.showBannerAd(1);
    }

    public void CloseBannerAd()
    {
        Adunion4Unity.Instance.closeBannerAd();
    }

    public void ShowMoreGames()
    {
        Adunion4Unity.Instance.linkTo("moregame");
    }

    public void GotoRateGame()
    {
        Adunion4Unity.Instance.linkTo("gamescore");
    }

    public void ShowVideoAds()
    {
        ShowOptions options = new ShowOptions();
        options.resultCallback = AdCallbackhandler;

        // When no ad is ready, nothing is shown and the callback never fires, so no reward is
        // given.
        if (Advertisement.IsReady())
        {
            Advertisement.Show(null, options);
        }
    }

    protected void AdCallbackhandler(ShowResult result)
    {
        // Only Finished grants a reward; Skipped and Failed end with no effect.
        switch (result)
        {
            case ShowResult.Finished:
                {
                    GameLoop.Instance.RewardPlayer();
                    break;
                }
            case ShowResult.Skipped:
                {
                    break;
                }
            case ShowResult.Failed:
                {
                    break;
                }
        }
    }
}

using UnityEngine;
using Pi;
using GoogleMobileAds.Api;

/// <summary>
/// Single persistent instance; later copies destroy themselves in Awake before registering
/// handlers.
/// </summary>
public class AdmobPikachu : MonoBehaviour
{
    BannerView bannerView;
    InterstitialAd interstitial;

    public string AndroidInterstitialUnitID;
    public string AndroidBannerUnitID;

    public string WPInterstitialUnitID;
    public string WPBannerUnitID;

    public string IOSInterstitialUnitID;
    public string IOSBannerUnitID;

    bool _interstitialFailedToLoad;

    public float FirstRequestTimeout = 4f;	
	/// <summary>
	/// Far negative so the first interstitial always passes the interval check.
	/// </summary>
	float _interstitialLastShowTime = -99999;
	/// <summary>
	/// Seconds of real time required between two interstitials.
	/// </summary>
	public float MinInterstitialInterval = 150;

    void Awake()
    {
        if (Pi.G.Admob != null)
        {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
        Pi.G.Admob = this;

        Pi.G.AddEventHandler("StartSceneLoading", HandleStartSceneLoading);
        Pi.G.AddEventHandler("MainMenuStarted", HandleInterstitialAdEvent);
        Pi.G.AddEventHandler("UserPaused", HandleBannerShowEvent);
        Pi.G.AddEventHandler("UserUnpaused", HandleBannerHideEvent);
        Pi.G.AddEventHandler("Win", HandleWinOrLose);
        Pi.G.AddEventHandler("Lose", HandleWinOrLose);
    }

	void OnDisable()
	{
		Pi.G.RemoveEventHandler("StartSceneLoading", HandleStartSceneLoading);
        Pi.G.RemoveEventHandler("MainMenuStarted", HandleInterstitialAdEvent);
        Pi.G.RemoveEventHandler("UserPaused", HandleBannerShowEvent);
        Pi.G.RemoveEventHandler("UserUnpaused", HandleBannerHideEvent);
        Pi.G.RemoveEventHandler("Win", HandleWinOrLose);
        Pi.G.RemoveEventHandler("Lose", HandleWinOrLose);
	}

    void HandleStartSceneLoading(PiEvent e)
    {
        // Args must be a PiProgress; the lock holds loading until FirstAdServing unlocks it.
        PiProgress loadingProgress = e.Args as PiProgress;
        loadingProgress.Lock(this);
        StartCoroutine(FirstAdServing(loadingProgress, FirstRequestTimeout));
    }

    void HandleWinOrLose(PiEvent e)
    {
        // Args must be a Level; ads follow only even rounds and still obey
        // MinInterstitialInterval.
        Level level = e.Args as Level;
        // Show ad after win or lose
        if (level.LevelRound % 2 == 0)
        {
            ShowInterstitial();
        }
    }
	
	void HandleInterstitialAdEvent(PiEvent e)
	{
		ShowInterstitial();
	}

    void HandleBannerShowEvent(PiEvent e)
    {
        ShowBanner();
    }

    void HandleBannerHideEvent(PiEvent e)
    {
        HideBanner();
    }

    /// <summary>
    /// Waits at most timeout seconds of unscaled time for the first interstitial, stopping early on
    /// load or failure. Loading is always unlocked afterwards; the banner then loads hidden and shows
    /// only while paused.
    /// </summary>
    System.Collections.IEnumerator FirstAdServing(PiProgress loadingProgress, float timeout)
    {
        RequestInterstitial();
		
		// Unscaled time keeps counting when timeScale is zero.
		float start = Time.unscaledTime;
        while ((Time.unscaledTime - start) < timeout)
        {
            if (_interstitialFailedToLoad) break;
            if (interstitial.IsLoaded())
            {
                // The interval check still applies here.
                ShowInterstitial();
                break;
            }
            yield return null;
        }	
		
        loadingProgress.Unlock(this);
        RequestBanner();
        HideBanner();
    }

    public void ShowBanner()
    {
        if (bannerView != null)
        {
            bannerView.Show();
        }
    }

    public void HideBanner()
    {
        if (bannerView != null)
        {
            bannerView.Hide();
        }
    }

    void xxxxOnGUI()
    {
        GUI.skin.button.fontSize = (int)(0.05f * Screen.height);
        Rect requestBannerRect = new Rect(0.1f * Screen.width, 0.05f * Screen.height, 0.8f * Screen.width, 0.1f * Screen.height);
        if (GUI.Button(requestBannerRect, "Request Banner"))
        {
            RequestBanner();
        }
        Rect showBannerRect = new Rect(0.1f * Screen.width, 0.175f * Screen.height, 0.8f * Screen.width, 0.1f * Screen.height);
        if (GUI.Button(showBannerRect, "Show Banner"))
        {
            bannerView.Show();
        }
        Rect hideBannerRect = new Rect(0.1f * Screen.width, 0.3f * Screen.height, 0.8f * Screen.width, 0.1f * Screen.height);
        if (GUI.Button(hideBannerRect, "Hide Banner"))
        {
            bannerView.Hide();
        }
        Rect destroyBannerRect = new Rect(0.1f * Screen.width, 0.425f * Screen.height, 0.8f * Screen.width, 0.1f * Screen.height);
        if (GUI.Button(destroyBannerRect, "Destroy Banner"))
        {
            bannerView.Destroy();
        }
        Rect requestInterstitialRect = new Rect(0.1f * Screen.width, 0.55f * Screen.height, 0.8f * Screen.width, 0.1f * Screen.height);
        if (GUI.Button(requestInterstitialRect, "Request Interstitial"))
        {
            RequestInterstitial();
        }
        Rect showInterstitialRect = new Rect(0.1f * Screen.width, 0.675f * Screen.height, 0.8f * Screen.width, 0.1f * Screen.height);
        if (GUI.Button(showInterstitialRect, "Show Interstitial"))
        {
            ShowInterstitial();
        }
        Rect destroyInterstitialRect = new Rect(0.1f * Screen.width, 0.8f * Screen.height, 0.8f * Screen.width, 0.1f * Screen.height);
        if (GUI.Button(destroyInterstitialRect, "Destroy Interstitial"))
        {
            interstitial.Destroy();
        }
    }

    void RequestBanner()
    {
#if UNITY_IPHONE
        string adUnitId = IOSBannerUnitID;
#elif UNITY_WP8
        string adUnitId = WPBannerUnitID;
#else
        string adUnitId = AndroidBannerUnitID;
#endif
        bannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Bottom);

        // Called when an ad request has successfully loaded.
        this.bannerView.OnAdLoaded += this.HandleAdLoaded;
        // Called when an ad request failed to load.
        this.bannerView.OnAdFailedToLoad += this.HandleAdFailedToLoad;
        // Called when an ad is clicked.
        this.bannerView.OnAdOpening += this.HandleAdOpened;
        // Called when the user returned from the app after an ad click.
        this.bannerView.OnAdClosed += this.HandleAdClosed;
        // Called when the ad click caused the user to leave the application.
        this.bannerView.OnAdLeavingApplication += this.HandleAdLeftApplication;

        bannerView.LoadAd(createAdRequest());
    }

    void RequestInterstitial()
    {
        // Reset per request so the wait loop reacts only to the current request's failure.
        _interstitialFailedToLoad = false;
#if UNITY_IPHONE
        string adUnitId = IOSInterstitialUnitID;
#elif UNITY_WP8
        string adUnitId = WPInterstitialUnitID;
#else
        string adUnitId = AndroidInterstitialUnitID;
#endif
        if (interstitial != null)
        {
            interstitial.Destroy();
        }
        interstitial = new InterstitialAd(adUnitId);
        // Called when an ad request has successfully loaded.
        this.interstitial.OnAdLoaded += this.HandleInterstitialLoaded;
        // Called when an ad request failed to load.
        this.interstitial.OnAdFailedToLoad += this.HandleInterstitialFailedToLoad;
        // Called when an ad is clicked.
        this.interstitial.OnAdOpening += this.HandleInterstitialOpened;
        // Called when the user returned from the app after an ad click.
        this.interstitial.OnAdClosed += this.HandleInterstitialClosed;
        // Called when the ad click caused the user to leave the application.
        this.interstitial.OnAdLeavingApplication += this.HandleInterstitialLeftApplication;

        interstitial.LoadAd(createAdRequest());
    }

    AdRequest createAdRequest()
    {
        // Every banner and interstitial request uses the same keyword, birthday and child-directed
        // flag.
        return new AdRequest.Builder()
            .AddKeyword("game")
            .SetBirthday(new System.DateTime(1995, 1, 1))
            .TagForChildDirectedTreatment(false)
            .Build();
    }
    /// <summary>
    /// Returns true only when an ad was shown; a loaded ad inside the interval is kept for later.
    /// </summary>
    public bool ShowInterstitial()
    {
		if(Time.realtimeSinceStartup - _interstitialLastShowTime < MinInterstitialInterval)
		{
			return false;
		}
		
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
            _interstitialLastShowTime = Time.realtimeSinceStartup;
            return true;
        }
        else
        {
            print("Interstitial is not ready yet.");
            return false;
        }
    }

    #region Banner callback handlers

    public void HandleAdLoaded(object sender, System.EventArgs args)
    {
        Debug.Log("HandleAdLoaded event received.");
    }

    public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        Debug.Log("HandleFailedToReceiveAd event received with message: " + args.Message);
    }

    public void HandleAdOpened(object sender, System.EventArgs args)
    {
        Debug.Log("HandleAdOpened event received");
    }

    void HandleAdClosing(object sender, System.EventArgs args)
    {
        Debug.Log("HandleAdClosing event received");
    }

    public void HandleAdClosed(object sender, System.EventArgs args)
    {
        Debug.Log("HandleAdClosed event received");
    }

    public void HandleAdLeftApplication(object sender, System.EventArgs args)
    {
        Debug.Log("HandleAdLeftApplication event received");
    }

    #endregion

    #region Interstitial callback handlers

    public void HandleInterstitialLoaded(object sender, System.EventArgs args)
    {
        Debug.Log("HandleInterstitialLoaded event received.");
    }

    public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
		// Retries after 5 seconds. Invoke finds RequestAgain by name, so renaming it breaks
		// retries without a compile error.
		_interstitialFailedToLoad = true;
        Debug.Log("HandleInterstitialFailedToLoad event received with message: " + args.Message);
        Invoke("RequestAgain", 5f);
    }

    public void HandleInterstitialOpened(object sender, System.EventArgs args)
    {
        Debug.Log("HandleInterstitialOpened event received");
    }

    void HandleInterstitialClosing(object sender, System.EventArgs args)
    {
        Debug.Log("HandleInterstitialClosing event received");
    }

    public void HandleInterstitialClosed(object sender, System.EventArgs args)
    {
        Debug.Log("HandleInterstitialClosed event received");
        // Loads a fresh interstitial 3 seconds after this one closes.
        Invoke("RequestAgain", 3f);
    }

    public void HandleInterstitialLeftApplication(object sender, System.EventArgs args)
    {
        Debug.Log("HandleInterstitialLeftApplication event received");
    }
    #endregion

    /// <summary>
    /// Target of the Invoke calls by name; keep the name in sync.
    /// </summary>
    public void RequestAgain()
    {
        RequestInterstitial();
    }
}

/*
 * Runs banner, interstitial and rewarded video ads through Google Mobile Ads, and skips the banner
 * and interstitial when a PlayerPrefs key exists. After a 20-second delay, SlowStart keeps one
 * controller across scenes and requests all three ads. Close and load-failure events replace the
 * interstitial and banner with fresh requests. Video load and close events track whether a video
 * is ready and load the next one. CollectButtonClicked uses static counters to space out
 * interstitials and videos, then pays out through MoveScript.instance.CollectMoney.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GoogleMobileAds;
using System;
using GoogleMobileAds.Api;
using UnityEngine.SceneManagement;
public class AdsController : MonoBehaviour {
	/// <summary>
	/// Set only by MakeSingleton, after SlowStart's delay, so it stays null for the first 20
	/// seconds.
	/// </summary>
	public static AdsController instance;
	/// <summary>
	/// Static, so it survives scene loads. An interstitial shows when it reaches 3: from 0 the
	/// fourth click shows one, and from the initial 2 the second click does.
	/// </summary>
	[HideInInspector]
	static int interstitiCounter = 2;
	//Insert Banner ad unitId
	public string bannerId = "ca-app-pub-3940256099942544/6300978111";
	//Insert Intestitial add unitId
	public string intestitiId = "ca-app-pub-3940256099942544/1033173712";
	//if you make add to Unity add it here
	public string UnityGameId = "UNITY ADS ID HERE";
	/// <summary>
	/// Used only as a PlayerPrefs key name. Ads are skipped when the key exists, whatever value is
	/// stored under it.
	/// </summary>
	[HideInInspector]
	public string hasPurchasedRemoveAds = "YesPurchased";
	public string VideoID;
	public int b4Interstiti = 1;
	public GameObject CollectEarningBar;
	public GameObject CollectMoneyBar;
	private BannerView bannerView;
	private InterstitialAd interstitial;
	private RewardBasedVideoAd VideoAd;
	private bool isVideoAdLoaded;
	/// <summary>
	/// Starts at 0, so the first eight collect clicks raise it to 8 and the ninth shows a video.
	/// </summary>
	private static int videoCounter;
	void Awake()
	{
		StartCoroutine(SlowStart());
	}


void Start()
	{
		// RewardBasedVideoAd.Instance is one shared object, so OnDestroy must remove these
		// handlers or a destroyed duplicate keeps receiving its events.
		VideoAd = RewardBasedVideoAd.Instance;
		VideoAd.OnAdLoaded += VideoAd_OnAdLoaded;
		VideoAd.OnAdClosed += VideoAd_OnAdClosed;
	}

	void OnDestroy()
	{
		VideoAd.OnAdLoaded -= VideoAd_OnAdLoaded;
		VideoAd.OnAdClosed -= VideoAd_OnAdClosed;
	}


	void MakeSingleton()
	{
		if (instance != null)
		{
			Destroy(gameObject);
		}
		else
		{
			instance = this;
			DontDestroyOnLoad(gameObject);
		}
	}
	//CollectButton Clicked Handler
	public void CollectButtonClicked()
	{
		if (!PlayerPrefs.HasKey(hasPurchasedRemoveAds))
		{
			if (interstitiCounter == 3)
			{
				ShowInterstitial();
				interstitiCounter = 0;
			}
			else
			{
				interstitiCounter++;
				RequestInterstitial();
				Debug.Log(interstitiCounter);

			}
			if (videoCounter == 8)
			{
				ShowVideoAd();
				videoCounter = 0;
			}
			else
			{
				LoadVideoAd();
				videoCounter++;
			}
			MoveScript.instance.CollectMoney();
		}
		else
		{
			MoveScript.instance.CollectMoney();
		}
	}
	//Collect x2 Coins at end of the game
	public void CollectX2ButtonClicked()
	{
		ShowVideoAd();
	}
	//Collect x2 Earning by pressing ad
	public void CollectX2EarningClicked()
	{
		ShowVideoAd();
	}
	public void RequestInterstitial()
	{
		// Destroys the previous ad so that only the newest interstitial exists and carries
		// handlers.
		if (interstitial != null)
		{
			interstitial.Destroy();
		}
		interstitial = new InterstitialAd(intestitiId);
		RegisterToInterstitialHandlers();
		AdRequest request = new AdRequest.Builder().Build();
		interstitial.LoadAd(request);
	}
	void RegisterToInterstitialHandlers()
	{
		this.interstitial.OnAdFailedToLoad += HandleOnAdFailedToLoad;
		this.interstitial.OnAdClosed += HandleOnAdClosed;
	}

	void UnRegisterToInterstitialHandlers()
	{
		this.interstitial.OnAdFailedToLoad -= HandleOnAdFailedToLoad;
		this.interstitial.OnAdClosed -= HandleOnAdClosed;
	}

	public void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		// Detaches from the current ad before RequestInterstitial replaces it, so a failed load
		// starts a new request at once.
		UnRegisterToInterstitialHandlers();
		RequestInterstitial();

	}

	public void HandleOnAdClosed(object sender, EventArgs args)
	{
		UnRegisterToInterstitialHandlers();
		RequestInterstitial();

	}

	public void ShowInterstitial()
	{
		this.interstitial.Show();

	}
	public void RequestBanner()
	{
		if (!PlayerPrefs.HasKey(hasPurchasedRemoveAds))
		{
			if (bannerView != null)
			{
				bannerView.Destroy();
			}
			bannerView = new BannerView(bannerId, AdSize.Banner, AdPosition.Bottom);
			RegisterToBannerHandlers();
			AdRequest request = new AdRequest.Builder().Build();
			bannerView.LoadAd(request);
		}
	}
	void RegisterToBannerHandlers()
	{
		this.bannerView.OnAdFailedToLoad += HandleOnBannerAdFailedToLoad;
		this.bannerView.OnAdClosed += HandleOnBannerAdClosed;
	}

	void UnRegisterToBannerHandlers()
	{
		this.bannerView.OnAdFailedToLoad -= HandleOnBannerAdFailedToLoad;
		this.bannerView.OnAdClosed -= HandleOnBannerAdClosed;
	}

	public void HandleOnBannerAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		UnRegisterToBannerHandlers();
		RequestBanner();
	}

	public void HandleOnBannerAdClosed(object sender, EventArgs args)
	{
		UnRegisterToBannerHandlers();
		RequestBanner();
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
	IEnumerator SlowStart()
	{
		// Realtime wait, so Time.timeScale does not slow it.
		yield return new WaitForSecondsRealtime(20.0f);
		MakeSingleton();
		// A second controller has destroyed its object: it requests no ads and keeps the counter.
		if (instance != this)
		{
			yield break;
		}

		// Resets the counter so the first interstitial shows on the fourth collect click.
		interstitiCounter = 0;
		RequestInterstitial();
		RequestBanner();
		LoadVideoAd();
	}
	public void LoadVideoAd()
	{
		AdRequest request = new AdRequest.Builder().Build();
		VideoAd.LoadAd(request, VideoID);
	}
	public void ShowVideoAd()
	{
		// With no video ready, the call only starts a load, and the caller must call again after
		// VideoAd_OnAdLoaded sets the flag.
		if (isVideoAdLoaded)
		{
			VideoAd.Show();
			// Cleared on show so the same ad is not shown twice. VideoAd_OnAdClosed then loads the
			// next one.
			isVideoAdLoaded = false;
		}
		else
		{
			LoadVideoAd();
		}


	}
	private void VideoAd_OnAdLoaded(object sender, EventArgs e)
	{
		isVideoAdLoaded = true;
	}
	private void VideoAd_OnAdClosed(object sender, EventArgs e)
	{
		LoadVideoAd();
	}

}

// Stand-in for the Google Mobile Ads plug-in, an ads service that can't be had here: no network, no
// real ads. Each ad prints what it does; a load succeeds at once, and a shown ad is closed by the
// viewer at the next frame, when the plug-in hands its callback to the game's main loop.
using System;
using UnityEngine;

// The failure events are never raised here: a load always succeeds.
#pragma warning disable CS0067

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() => new AdRequest();
		}
	}

	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize();
	}

	public enum AdPosition
	{
		Bottom
	}

	public class CustomNativeTemplateAd
	{
	}

	public class BannerView
	{
		readonly string adUnitId;
		readonly AdPosition position;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdClosed;

		public BannerView(string adUnitId, AdSize size, AdPosition position)
		{
			this.adUnitId = adUnitId;
			this.position = position;
		}

		public void LoadAd(AdRequest request) => Console.WriteLine("[ads] banner " + adUnitId + " loaded at " + position);
		public void Show() => Console.WriteLine("[ads] banner shown");
		public void Hide() => Console.WriteLine("[ads] banner hidden");
		public void Destroy() => Console.WriteLine("[ads] banner destroyed");
	}

	public class InterstitialAd
	{
		readonly string adUnitId;
		bool loaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdClosed;

		public InterstitialAd(string adUnitId)
		{
			this.adUnitId = adUnitId;
		}

		public void LoadAd(AdRequest request)
		{
			loaded = true;
			Console.WriteLine("[ads] interstitial " + adUnitId + " loaded");
		}

		public void Show()
		{
			if (loaded)
			{
				loaded = false;
				Console.WriteLine("[ads] interstitial " + adUnitId + " shown");
				PlayerLoop.NextFrame(() => OnAdClosed?.Invoke(this, EventArgs.Empty));
			}
		}

		public void Destroy() => Console.WriteLine("[ads] interstitial " + adUnitId + " destroyed");
	}

	public class RewardBasedVideoAd
	{
		public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();
		bool loaded;
		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<EventArgs> OnAdClosed;

		public void LoadAd(AdRequest request, string adUnitId)
		{
			loaded = true;
			Console.WriteLine("[ads] video " + adUnitId + " loaded");
			OnAdLoaded?.Invoke(this, EventArgs.Empty);
		}

		public void Show()
		{
			if (loaded)
			{
				loaded = false;
				Console.WriteLine("[ads] video shown");
				PlayerLoop.NextFrame(() => OnAdClosed?.Invoke(this, EventArgs.Empty));
			}
		}
	}
}

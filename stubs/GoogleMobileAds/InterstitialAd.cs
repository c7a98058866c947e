// Stand-in for the ad plug-in's full-screen ad: loads at once and is closed as soon as it is shown.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class InterstitialAd
	{
		private readonly string _adUnitId;
		private bool _loaded;

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdClosed;
		// The ad is closed at once, so the player never leaves the game through it.
#pragma warning disable CS0067
		public event EventHandler<EventArgs> OnAdLeavingApplication;
#pragma warning restore CS0067

		public InterstitialAd(string adUnitId)
		{
			_adUnitId = adUnitId;
		}

		public void LoadAd(AdRequest request)
		{
			if (string.IsNullOrEmpty(_adUnitId))
			{
				OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "no ad unit id" });
				return;
			}
			_loaded = true;
			OnAdLoaded?.Invoke(this, EventArgs.Empty);
		}

		public bool IsLoaded()
		{
			return _loaded;
		}

		public void Show()
		{
			if (!_loaded)
			{
				return;
			}
			Debug.Log("Ad: interstitial shown");
			OnAdOpening?.Invoke(this, EventArgs.Empty);
			_loaded = false;
			OnAdClosed?.Invoke(this, EventArgs.Empty);
		}

		public void Destroy()
		{
			_loaded = false;
		}
	}
}

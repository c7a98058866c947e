// Stand-in for the ad plug-in's banner: loads at once and prints its state instead of drawing.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public enum AdPosition
	{
		Bottom
	}

	public class BannerView
	{
		private readonly string _adUnitId;

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		// Nobody can click a banner that is not drawn, so these three are never raised.
#pragma warning disable CS0067
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdLeavingApplication;
#pragma warning restore CS0067

		public BannerView(string adUnitId, AdSize size, AdPosition position)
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
			OnAdLoaded?.Invoke(this, EventArgs.Empty);
		}

		public void Show()
		{
			Debug.Log("Ad: banner shown");
		}

		public void Hide()
		{
			Debug.Log("Ad: banner hidden");
		}

		public void Destroy()
		{
			Debug.Log("Ad: banner destroyed");
		}
	}
}

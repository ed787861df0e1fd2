// Stand-in for the mobile ads plug-in's API (GoogleMobileAds.Api): requests, banners and interstitials. No ad
// network is here: an ad loads at once, and showing or destroying it prints one line.
using System;
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
	public enum AdPosition { Top, Bottom, Center }

	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize(320, 50), SmartBanner = new AdSize(0, 0);
		public readonly int width, height;
		public AdSize(int width, int height) { this.width = width; this.height = height; }
	}

	public class AdRequest
	{
		public readonly List<string> testDevices = new List<string>();
		AdRequest() { }
		public class Builder
		{
			readonly AdRequest request = new AdRequest();
			public Builder AddTestDevice(string device)
			{
				request.testDevices.Add(device);
				return this;
			}
			public AdRequest Build() => request;
		}
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message;
	}

	public class CustomNativeEventArgs : EventArgs { }

	public class BannerView
	{
		public readonly string adUnitId;
		public readonly AdSize size;
		public readonly AdPosition position;
		public bool loaded;
		public event EventHandler<EventArgs> OnAdLoaded;
		public BannerView(string adUnitId, AdSize size, AdPosition position)
		{
			this.adUnitId = adUnitId; this.size = size; this.position = position;
		}
		public void LoadAd(AdRequest request)
		{
			loaded = request != null;
			if (loaded) OnAdLoaded?.Invoke(this, EventArgs.Empty);
		}
		public void Show() => Console.WriteLine("[Ads] banner shown");
		public void Hide() { }
		public void Destroy() => Console.WriteLine("[Ads] banner destroyed");
	}

	public class InterstitialAd
	{
		public readonly string adUnitId;
		bool loaded;
		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<EventArgs> OnAdClosed;
		public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }
		public void LoadAd(AdRequest request)
		{
			loaded = request != null;
			if (loaded) OnAdLoaded?.Invoke(this, EventArgs.Empty);
		}
		public bool IsLoaded() => loaded;
		public void Show()
		{
			if (!loaded) return;
			Console.WriteLine("[Ads] interstitial shown");
			loaded = false;
			OnAdClosed?.Invoke(this, EventArgs.Empty);
		}
		public void Destroy() => Console.WriteLine("[Ads] interstitial destroyed");
	}
}

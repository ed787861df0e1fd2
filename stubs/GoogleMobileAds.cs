// Stand-in for the mobile ads plug-in's API (GoogleMobileAds.Api): requests, banners and interstitials. No ad
// network is here: an ad loads at once, and showing or destroying it prints one line.
using System;

namespace GoogleMobileAds.Api
{
	public enum AdPosition { Bottom, Center }

	public class AdSize
	{
		public static readonly AdSize SmartBanner = new AdSize(0, 0);
		public readonly int width, height;
		public AdSize(int width, int height) { this.width = width; this.height = height; }
	}

	public class AdRequest
	{
		AdRequest() { }
		public class Builder
		{
			public AdRequest Build() => new AdRequest();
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
		public BannerView(string adUnitId, AdSize size, AdPosition position)
		{
			this.adUnitId = adUnitId; this.size = size; this.position = position;
		}
		public void LoadAd(AdRequest request) => loaded = request != null;
		public void Destroy() => Console.WriteLine("[Ads] banner destroyed");
	}

	public class InterstitialAd
	{
		public readonly string adUnitId;
		bool loaded;
		public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }
		public void LoadAd(AdRequest request) => loaded = request != null;
		public bool IsLoaded() => loaded;
		public void Show()
		{
			if (!loaded) return;
			Console.WriteLine("[Ads] interstitial shown");
			loaded = false;
		}
	}
}

// Stand-in for the Google Mobile Ads Unity plugin (outside code): only what src/Ads.cs and
// src/GoogleMobileAds/Common call. Loading makes an ad ready at once; Show prints a line and
// leaves the ad not ready until it is loaded again.
using System;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build()
			{
				return new AdRequest();
			}
		}
	}

	// Compile-only: named by src/GoogleMobileAds/Common.
	public class AdSize
	{
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message { get; set; }
	}

	public class CustomNativeEventArgs : EventArgs
	{
	}

	public class Reward : EventArgs
	{
		public string Type { get; set; }
		public double Amount { get; set; }
	}

	public class InterstitialAd
	{
		private bool loaded;

		public InterstitialAd(string adUnitId)
		{
		}

		public void LoadAd(AdRequest request)
		{
			loaded = true;
		}

		public bool IsLoaded()
		{
			return loaded;
		}

		public void Show()
		{
			// Like the plugin, showing an ad that is not loaded does nothing.
			if (!loaded)
			{
				return;
			}
			loaded = false;
			Console.WriteLine("Ad: interstitial shown");
		}
	}

	public class RewardBasedVideoAd
	{
		public static RewardBasedVideoAd Instance { get; private set; } = new RewardBasedVideoAd();

		public event EventHandler<Reward> OnAdRewarded;

		private bool loaded;

		private RewardBasedVideoAd()
		{
		}

		/// <summary>
		/// Replaces the singleton, dropping its handlers and loaded state; called on engine reset.
		/// </summary>
		public static void Reset()
		{
			Instance = new RewardBasedVideoAd();
		}

		public void LoadAd(AdRequest request, string adUnitId)
		{
			loaded = true;
		}

		public bool IsLoaded()
		{
			return loaded;
		}

		public void Show()
		{
			if (!loaded)
			{
				return;
			}
			// Cleared before the reward, so a handler that loads the next video leaves it ready.
			loaded = false;
			Console.WriteLine("Ad: rewarded video shown");
			EventHandler<Reward> handler = OnAdRewarded;
			if (handler != null)
			{
				handler(this, new Reward { Type = "reward", Amount = 1.0 });
			}
		}
	}
}

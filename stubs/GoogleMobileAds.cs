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

	/// <summary>
	/// What both ad kinds share: loading makes the ad ready; showing one that is ready prints it and
	/// leaves it not ready until it is loaded again. Showing one that is not loaded does nothing.
	/// </summary>
	public abstract class LoadedAd
	{
		private bool loaded;

		protected void Load()
		{
			loaded = true;
		}

		public bool IsLoaded()
		{
			return loaded;
		}

		protected bool Show(string kind)
		{
			if (!loaded)
			{
				return false;
			}
			loaded = false;
			Console.WriteLine("Ad: " + kind + " shown");
			return true;
		}
	}

	public class InterstitialAd : LoadedAd
	{
		public InterstitialAd(string adUnitId)
		{
		}

		public void LoadAd(AdRequest request)
		{
			Load();
		}

		public void Show()
		{
			Show("interstitial");
		}
	}

	public class RewardBasedVideoAd : LoadedAd
	{
		public static RewardBasedVideoAd Instance { get; private set; } = new RewardBasedVideoAd();

		public event EventHandler<Reward> OnAdRewarded;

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
			Load();
		}

		/// <summary>
		/// The video is not ready by the time the reward comes, so a handler that loads the next one
		/// leaves it ready.
		/// </summary>
		public void Show()
		{
			if (Show("rewarded video") && OnAdRewarded != null)
			{
				OnAdRewarded(this, new Reward { Type = "reward", Amount = 1.0 });
			}
		}
	}
}

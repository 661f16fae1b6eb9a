/*
 * Loads an interstitial and a rewarded video at Start and shows them on request. An interstitial
 * is replaced by a freshly loaded one right after it is shown. The rewarded video's handler picks
 * one of three GameOverMenu actions from the rewardType saved by ShowRewardedAd, then loads the
 * next video.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class Ads : MonoBehaviour
{
	public GameOverMenu gameOverMenu;

	private const string INTERSTITIAL_AD_UNIT_ID = "INTERSTITIAL_AD_UNIT_ID";
	private const string REWARDED_AD_UNIT_ID = "REWARDED_AD_UNIT_ID";
	private InterstitialAd interstitial;
	private RewardBasedVideoAd rewardBasedVideo;
	// 0: second chance, 1: double gift, 2: earn gems.
	private int rewardType;

	void Start()
	{
		RequestInterstitial();
		rewardBasedVideo = RewardBasedVideoAd.Instance;
		rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
		RequestRewardedVideo();
	}

	private void RequestInterstitial()
	{
		// An interstitial is single-use, so each load needs a new one.
		interstitial = new InterstitialAd(INTERSTITIAL_AD_UNIT_ID);
		interstitial.LoadAd(new AdRequest.Builder().Build());
	}

	private void RequestRewardedVideo()
	{
		rewardBasedVideo.LoadAd(new AdRequest.Builder().Build(), REWARDED_AD_UNIT_ID);
	}

	public void ShowInterstitial()
	{
		if (interstitial.IsLoaded())
		{
			interstitial.Show();
			RequestInterstitial();
		}
	}

	public bool IsRewardedVideoReady()
	{
		return rewardBasedVideo.IsLoaded();
	}

	public void ShowRewardedAd(int type)
	{
		if (rewardBasedVideo.IsLoaded())
		{
			// Stored before Show because the reward handler reads it and can run while Show is
			// still in progress.
			rewardType = type;
			rewardBasedVideo.Show();
		}
	}

	private void HandleRewardBasedVideoRewarded(object sender, Reward args)
	{
		switch (rewardType)
		{
			case 0:
				gameOverMenu.StartCoroutine(gameOverMenu.HideSecondChance());
				break;
			case 1:
				gameOverMenu.DoubleGift();
				break;
			case 2:
				gameOverMenu.EarnGemAd();
				break;
		}
		RequestRewardedVideo();
	}
}

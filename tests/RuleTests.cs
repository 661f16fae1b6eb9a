/*
 * Pins down single rules of the game by staging exact situations: Land steers until the score
 * label changes, while platforms, spikes and gems are placed by hand. Private fields, constants
 * and the ad's loaded flag are read or set by reflection. Score reads the on-screen score, and
 * Streak reads the player's perfect-landing counter. A second-chance offer is judged by the
 * panel's anchored x, and the rate dialog by its scale.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules that the jobs rest on: landings, the second chance, achievements, the shop, the rate
/// dialog, saved data and the track's levels.
/// </summary>
public class RuleTests : GameTest
{
	int Score
	{
		get { return int.Parse(Find<GameMenu>().textScore.text); }
	}

	int Streak
	{
		get { return (int)Field(Find<Player>(), "perfectLandingCounter"); }
	}

	[Fact]
	public void NarrowPlatformsScoreTheCentreAndResetTheStreakElsewhere()
	{
		Play();
		// Offsets of 0.15 count as centre: five landings give 5 × 2 = 10 and set isPerfectL5. An
		// offset of 0.25 adds 1 and clears the streak, 1.25 still lands for 1, and 1.35 misses.
		Land(0.15f, 5);
		Assert.Equal(10, Score);
		Assert.True(Find<Player>().isPerfectL5);
		Land(0.25f);
		Assert.Equal(11, Score);
		Assert.Equal(0, Streak);
		Land(1.25f);
		Assert.Equal(12, Score);
		Land(1.35f);
		Assert.Equal(Player.GAME_OVER, Find<Player>().GetPlayerStatus());
		// A miss turns gravity off yet leaves the ball moving downward.
		Assert.False(Find<Player>().GetComponent<Rigidbody>().useGravity);
		Assert.True(Find<Player>().GetComponent<Rigidbody>().velocity.y < 0f);
	}

	[Fact]
	public void WidePlatformsScoreFixedSpotsAndKeepTheStreak()
	{
		// A bare transform at x 1 becomes the centre of each inserted platform of width 5; Land
		// offsets from Path[0], so spot − 1 lands at x = spot.
		Transform wide = new GameObject("Wide").transform;
		wide.position = new Vector3(1f, 0f, 0f);
		Play();
		Land(0f, 2);
		foreach (float spot in new[] { 2f, 4f, 1f, -2f })
		{
			Find<Player>().InsertPathPoint(new PathPoint(wide, 5f));
			Land(spot - 1f);
		}
		// Two centred landings give 4 and a streak of 2. Then x 2, 4 and −2 score 2 each, and x 1,
		// the centre, scores 1 without breaking the streak: 11 points in all and a streak of 5.
		Assert.Equal(4 + 2 + 2 + 1 + 2, Score);
		Assert.Equal(5, Streak);
	}

	[Fact]
	public void AnObstacleEndsTheRunWithAPop()
	{
		Play();
		Land(0f);
		Spike spike = EngineHost.FindAll<Spike>().First();
		spike.gameObject.SetActive(true);
		// The first spike is switched on and placed in line with the next platform at z 12, in the
		// ball's way.
		spike.transform.position = new Vector3(Path[0].GetPositionX(), 1f, 12f);
		Land(0f);
		Player player = Find<Player>();
		Assert.Equal(Player.GAME_OVER, player.GetPlayerStatus());
		// Hitting it ends the run with the 2 points of the first landing and throws the ball
		// upward with gravity on, unlike a miss.
		Assert.Equal(2, Score);
		Assert.True(player.GetComponent<Rigidbody>().useGravity);
		Assert.True(player.GetComponent<Rigidbody>().velocity.y > 0f);
	}

	[Fact]
	public void GemsAddOneAndAreSavedAtTheEnd()
	{
		Play();
		Land(0f);
		GameObject gem = EngineHost.FindAll<Gem>().First().gameObject;
		gem.SetActive(true);
		// A gem at height 0.35 over the next landing adds 1 to the run's label and hides its mesh;
		// the saved count is checked only after the run has ended.
		gem.transform.position = new Vector3(Path[0].GetPositionX(), 0.35f, 12f);
		Land(0f);
		Assert.Equal("1", Find<GameMenu>().textGem.text);
		Assert.False(gem.GetComponent<MeshRenderer>().enabled);
		Land(3f);
		Do("wait 0.6");
		Assert.Equal(1, Find<GameData>().GetGem());
	}

	static void NoVideo()
	{
		// Clearing the private loaded flag on the rewarded video makes it unavailable, so only
		// gems remain as a way to continue.
		typeof(LoadedAd).GetField("loaded", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(RewardBasedVideoAd.Instance, false);
	}

	void PlayThenMiss(float seconds)
	{
		// Steers centred for the given time, then misses with an offset of 3 and waits for the
		// game-over menu.
		Play();
		Steer(seconds);
		Land(3f);
		Do("wait 0.6");
	}

	bool Offered
	{
		get { return Find<GameOverMenu>().transform2ndChance.anchoredPosition.x < 0f; }
	}

	[Fact]
	public void NoSecondChanceBeforeThirtySeconds()
	{
		// Even with 300 gems, a miss at 25 s offers nothing and goes straight to the best-score
		// panel.
		Find<GameData>().SetGem(300);
		PlayThenMiss(25f);
		Assert.False(Offered);
		Assert.True(Find<GameOverMenu>().transformBestScore.anchoredPosition.x < 0f);
	}

	[Fact]
	public void SecondChanceByGemsCosts300()
	{
		Find<GameData>().SetGem(300);
		NoVideo();
		PlayThenMiss(30.5f);
		Assert.True(Offered);
		Assert.Equal(Color.white, Find<GameOverMenu>().imageBttnContinueGem.color);
		int gems = Find<GameData>().GetGem();
		Do("click GameOverMenu.OnClickContinueUsingGem");
		Assert.Equal(gems - 300, Find<GameData>().GetGem());
		Assert.Equal(Player.WAITING, Find<Player>().GetPlayerStatus());
	}

	[Fact]
	public void NoSecondChanceWithoutGemsOrVideo()
	{
		// Cleared prefs leave 0 gems, and with no video there is no offer even after 30 s.
		NoVideo();
		PlayThenMiss(30.5f);
		Assert.False(Offered);
	}

	[Fact]
	public void DecliningTheSecondChanceShowsTheMenu()
	{
		PlayThenMiss(30.5f);
		Assert.True(Offered);
		// Answer 0 declines the offer; the best-score menu then slides in and the run stays over.
		Do("click GameOverMenu.Hide2ndChance 0", "wait 1");
		Assert.False(Offered);
		Assert.True(Find<GameOverMenu>().transformBestScore.anchoredPosition.x < 0f);
		Assert.Equal(Player.GAME_OVER, Find<Player>().GetPlayerStatus());
	}

	[Fact]
	public void AchievementsFollowScoreAndStreakThresholds()
	{
		string[] points = { GPGSIds.achievement_50_points, GPGSIds.achievement_100_points, GPGSIds.achievement_500_points, GPGSIds.achievement_1000_points };
		string[] streaks = { GPGSIds.achievement_5_perfect_landings, GPGSIds.achievement_10_perfect_landings, GPGSIds.achievement_15_perfect_landings, GPGSIds.achievement_20_perfect_landings };
		Player player = Find<Player>();
		Do("click MainMenu.OnClickPlay");
		// Each score sits on one side of a threshold, so for index i the first (i + 1) / 2 points
		// achievements must be reported; i = 4 (499) gives 50 and 100.
		int[] scores = { 49, 50, 99, 100, 499, 500, 999, 1000 };
		for (int i = 0; i < scores.Length; i++)
		{
			Find<GameMenu>().SetScore(scores[i]);
			// Streak flags are set only at odd i, and the first (i + 1) / 2 streak achievements
			// are expected there; i = 3 sets only isPerfectL10 yet expects both 5 and 10.
			player.isPerfectL5 = i == 1;
			player.isPerfectL10 = i == 3;
			player.isPerfectL15 = i == 5;
			player.isPerfectL20 = i == 7;
			// Only the text printed by this ShowMenu call is compared, cut off from the length
			// before it.
			int before = Printed.Length;
			Find<GameOverMenu>().ShowMenu();
			string printed = Printed.Substring(before);
			Assert.Equal(points.Take((i + 1) / 2), points.Where(printed.Contains));
			Assert.Equal(streaks.Take(i % 2 == 1 ? (i + 1) / 2 : 0), streaks.Where(printed.Contains));
		}
	}

	[Fact]
	public void ABallCosts300Gems()
	{
		GameData data = Find<GameData>();
		// 299 gems is one short, so Select must buy nothing.
		data.SetGem(299);
		Do("click MainMenu.OnClickBallShop", "wait 1.5", "click MainMenu.OnPointerDownNextBall", "click MainMenu.OnPointerUpNextBall", "wait 0.5",
			"click MainMenu.OnClickSelect");
		Assert.False(data.IsBallUnlocked(1));
		Assert.Equal(299, data.GetGem());
		// Exactly 300 buys the ball and leaves 0; with no extra unlocks counted, no collector
		// achievement is reported.
		data.SetGem(300);
		Do("click MainMenu.OnClickSelect");
		Assert.True(data.IsBallUnlocked(1));
		Assert.Equal(0, data.GetGem());
		Assert.Equal("0", Find<MainMenu>().textGem.text);
		Assert.DoesNotContain(GPGSIds.achievement_collector, Printed);
	}

	void PlayAndGoHome()
	{
		// Misses the very first platform, so each run is as short as possible.
		Play();
		Land(3f);
		Do("wait 0.6", "click GameOverMenu.OnClickHome", "wait 1.5");
	}

	bool RateDialogShown
	{
		get { return Find<MainMenu>().transformRateDialog.localScale == Vector3.one; }
	}

	[Fact]
	public void RateDialogNeedsTwoGamesThisSessionAndMoreThanFiveInAll()
	{
		// One counted game plus two runs make 3 in all, which is not enough.
		Find<GameData>().IncrementGamePlayed();
		PlayAndGoHome();
		PlayAndGoHome();
		Assert.False(RateDialogShown);
		for (int i = 0; i < 3; i++)
		{
			Find<GameData>().IncrementGamePlayed();
		}
		// Three more counted games and a relaunch give 6 in all with 0 this session; the first run
		// home (7, one this session) shows nothing and the second does.
		Launch();
		PlayAndGoHome();
		Assert.False(RateDialogShown);
		PlayAndGoHome();
		Assert.True(RateDialogShown);
		// None of these returns home may show an interstitial.
		Assert.DoesNotContain("Ad: interstitial shown", Printed);
	}

	[Fact]
	public void RateDialogAnswers()
	{
		for (int i = 0; i < 4; i++)
		{
			Find<GameData>().IncrementGamePlayed();
		}
		PlayAndGoHome();
		PlayAndGoHome();
		// Answer 0 hides the dialog but keeps it enabled and opens nothing; answer 1 after a
		// relaunch opens the store and disables it.
		Do("click MainMenu.HideRateDialog 0", "wait 0.5");
		Assert.False(RateDialogShown);
		Assert.True(Find<GameData>().IsShowRateDialog());
		Assert.DoesNotContain("OpenURL", Printed);
		Launch();
		PlayAndGoHome();
		PlayAndGoHome();
		Do("click MainMenu.HideRateDialog 1", "wait 0.5");
		Assert.Contains("OpenURL: market://", Printed);
		Assert.False(Find<GameData>().IsShowRateDialog());
	}

	[Fact]
	public void SavedDataSurvivesARestart()
	{
		GameData data = Find<GameData>();
		// Cleared prefs must give sound on, battery saver off, the rate dialog on, a ready gift
		// and one unlocked ball.
		Assert.True(data.IsSoundActivate() && !data.IsBatterySaver() && data.IsShowRateDialog() && data.IsGiftReady());
		Assert.Equal(1, data.GetUnlocketBallCount());
		data.SetScore(77);
		data.SetSound(false);
		data.SetTouchSensitivity(0.25f);
		// UnlockBall marks ball 4, while the unlocked count is raised separately by
		// IncrementUnlockedBall.
		data.UnlockBall(4);
		data.IncrementUnlockedBall();
		data.IncrementGamePlayed();
		data.SetRateDialog(false);
		data.ResetGiftTime();
		Launch();
		data = Find<GameData>();
		Assert.Equal(77, data.GetScore());
		Assert.False(data.IsSoundActivate());
		Assert.Equal(0.25f, data.GetTouchSensitivity());
		Assert.True(data.IsBallUnlocked(4) && data.IsBallUnlocked(0) && !data.IsBallUnlocked(5));
		Assert.Equal(2, data.GetUnlocketBallCount());
		Assert.Equal(1, data.GetTotalGamePlayed());
		Assert.False(data.IsShowRateDialog());
		Assert.False(data.IsGiftReady());
	}

	[Fact]
	public void GiftIsReadyAgainAfterTheWait()
	{
		GameData data = Find<GameData>();
		data.ResetGiftTime();
		// The private wait and key are read by reflection and the tick stamp is written directly:
		// 0.01 h (36 s) short of the wait is not ready, and exactly the wait is.
		double hours = (double)typeof(GameData).GetField("GIFT_WAIT_HOURS", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
		string key = (string)typeof(GameData).GetField("KEY_GIFT_TIME", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
		PlayerPrefs.SetString(key, System.DateTime.Now.AddHours(-hours + 0.01).Ticks.ToString());
		Assert.False(data.IsGiftReady());
		PlayerPrefs.SetString(key, System.DateTime.Now.AddHours(-hours).Ticks.ToString());
		Assert.True(data.IsGiftReady());
	}

	/// <summary>
	/// Walks the idle ball along the track and notes each new platform: N plain, M moving, S spike,
	/// B blade.
	/// </summary>
	[Fact]
	public void TrackLevelsFollowEachOther()
	{
		Transform ball = Find<Player>().transform;
		Dictionary<Transform, float> x = new Dictionary<Transform, float>();
		string kinds = "";
		// Each pass puts the idle ball 6 units further on and waits so the track can add
		// platforms; only path points past those already noted are classified.
		for (int z = 0; kinds.Length < 190; z += 6)
		{
			ball.position = new Vector3(0f, 0.4f, z);
			Do("wait 0.25");
			foreach (PathPoint p in Path.Skip(kinds.Length).ToList())
			{
				Tile tile = ((Transform)Field(p, "tile")).GetComponent<Tile>();
				kinds += tile.isSpike ? "S" : tile.obstacles.Length == 3 ? "B" : (bool)Field(tile, "isMoving") ? "M" : "N";
			}
		}
		string level1 = "NNNNNMNNNNMNNNMNNNMNNMNNMNMNMN" + new string('M', 16);
		string alternate = "MSMSMSMSMSMSMSMSMSMSMSMSMS";
		// 25 plain, level1 (30 mixed then 16 moving), 26 alternating moving and spike, the same
		// with blades, 25 plain again, then the first 42 of level1: 25 + 46 + 26 + 26 + 25 + 42 =
		// 190.
		Assert.Equal(new string('N', 25) + level1 + alternate + alternate.Replace('S', 'B') + new string('N', 25) + level1.Substring(0, 42), kinds.Substring(0, 190));
	}
}

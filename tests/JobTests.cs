/*
 * Runs each job of the game end to end from the constructor's fresh launch with cleared
 * PlayerPrefs. The scene is driven through the Do, Play, Steer and Land helpers, and results are
 * read from UI transforms, saved GameData, printed console output and private fields fetched by
 * reflection. Menus are judged shown or hidden by the anchored x of their transforms, so 0, a
 * negative value or the canvas width tell where a panel has slid. Steering with an offset of 3 is
 * the usual way to miss a platform and end a run, and a short wait follows so the game-over menu
 * can finish appearing.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// One test a job of the game, each through the example's scene and commands.
/// </summary>
public class JobTests : GameTest
{
	[Fact]
	public void LaunchAppliesWhatWasSaved()
	{
		// Values are written through GameData, then Launch restarts the app without clearing
		// PlayerPrefs, so the asserts see only what was saved and read back.
		GameData data = Find<GameData>();
		data.SetGem(120);
		data.SetCurrentBall(3);
		data.SetAntiAliasing(false);
		data.SetBatterySaver(true);
		Launch();
		Assert.Equal("120", Find<MainMenu>().textGem.text);
		Assert.Equal("Ball3", Find<Player>().GetComponent<MeshRenderer>().sharedMaterial.name);
		Assert.Equal(0, QualitySettings.antiAliasing);
		// Battery saver on is expected to cap the frame rate at 50.
		Assert.Equal(50, Application.targetFrameRate);
		Assert.Contains("signed in", Printed);
		Assert.True(Find<Ads>().IsRewardedVideoReady());
	}

	[Fact]
	public void PlayARun()
	{
		GameMenu gameMenu = Find<GameMenu>();
		// Canvas width in UI units for a reference height of 800, taken from the screen's aspect;
		// for example, a 1080 by 1920 screen gives 800 × 1080 / 1920 = 450.
		float canvasWidth = 800f * Screen.width / Screen.height;
		Do("click MainMenu.OnClickPlay");
		// The instruction panel sits at 0 before the first touch and is expected one canvas width
		// to the right after it.
		Assert.Equal(0f, gameMenu.transformIntructionParent.anchoredPosition.x);
		Color tile = Find<Track>().materialTile.color;
		Do("touch 540");
		Assert.Equal(canvasWidth, gameMenu.transformIntructionParent.anchoredPosition.x);
		Steer(3f);
		Assert.Equal(-canvasWidth, Find<MainMenu>().transformTitle.anchoredPosition.x);
		Assert.Equal(-canvasWidth, Find<MainMenu>().trandformBttnPlay.anchoredPosition.x);
		// After 3 s of centred steering every landing is perfect, and perfect landings are
		// expected to score 2 each, hence an even total of at least 8.
		int perfect = int.Parse(gameMenu.textScore.text);
		Assert.True(perfect >= 8 && perfect % 2 == 0, "perfect landings score 2: " + perfect);
		// Landing 0.6 off centre for 3 s must add 4 or 5 points, so those landings score 1 each;
		// the range allows one landing more or less in the time.
		Steer(3f, 0.6f);
		int score = int.Parse(gameMenu.textScore.text);
		Assert.InRange(score - perfect, 4, 5);
		Steer(5f);
		Assert.Equal(Player.PLAYING, Find<Player>().GetPlayerStatus());
		Assert.True(Path.Count >= 5);
		// The tile colour captured before the first touch must have changed after 11 s of play.
		Assert.NotEqual(tile, Find<Track>().materialTile.color);
	}

	[Fact]
	public void GameOverSavesBestAndReports()
	{
		// 2 s of centred play builds a score, then an offset of 3 makes the ball miss; the wait
		// lets the game-over menu appear.
		Play();
		Steer(2f);
		Steer(2f, 3f);
		Do("wait 1");
		GameOverMenu menu = Find<GameOverMenu>();
		int score = int.Parse(Find<GameMenu>().textScore.text);
		Assert.Equal(Player.GAME_OVER, Find<Player>().GetPlayerStatus());
		// From cleared prefs any score is a new best, so both the label and the saved best must
		// equal it.
		Assert.Equal("NEW BEST: " + score, menu.textBestScore.text);
		Assert.Equal(score, Find<GameData>().GetScore());
		Assert.True(menu.transformBestScore.anchoredPosition.x < 0f);
		Assert.Contains("score " + score + " reported to " + GPGSIds.leaderboard_best_score, Printed);
	}

	/// <summary>Plays for 30 s, so that a second chance may be offered, then misses a platform.</summary>
	protected void PlayThirtySecondsThenMiss()
	{
		// 30.5 s passes the 30 s a second chance needs, with half a second of margin; then 3 s
		// steered off by 3 makes sure of a miss.
		Play();
		Steer(30.5f);
		Steer(3f, 3f);
		Do("wait 0.6");
	}

	[Fact]
	public void SecondChanceByVideoResumesOnce()
	{
		PlayThirtySecondsThenMiss();
		Player player = Find<Player>();
		GameOverMenu menu = Find<GameOverMenu>();
		// A negative x means the second-chance panel has slid in.
		Assert.True(menu.transform2ndChance.anchoredPosition.x < 0f);
		float z = player.currentPosZ;
		Do("click Ads.ShowRewardedAd 0", "wait 0.6");
		Assert.Equal(Player.WAITING, player.GetPlayerStatus());
		// The ball is put back 18 units behind where it fell, and the first two path points sit 12
		// and 6 units behind it; a fall at z 120 gives the ball 102 and tiles at 108 and 114.
		Assert.Equal(z - 18f, player.currentPosZ);
		Assert.Equal(new[] { z - 12f, z - 6f }, Path.Take(2).Select(p => ((Transform)Field(p, "tile")).position.z));
		Do("touch 540");
		Steer(2f, 3f);
		Do("wait 0.6");
		// A second miss ends the run without a new offer, so that panel stays at 0 and the
		// best-score panel shows instead.
		Assert.Equal(Player.GAME_OVER, player.GetPlayerStatus());
		Assert.Equal(0f, menu.transform2ndChance.anchoredPosition.x);
		Assert.True(menu.transformBestScore.anchoredPosition.x < 0f);
	}

	[Fact]
	public void FreeGiftGivesGemsAndDoubles()
	{
		Play();
		Steer(1f, 3f);
		Do("wait 1");
		GameData data = Find<GameData>();
		CameraPlayer camera = Find<CameraPlayer>();
		Vector3 cameraAtGameOver = camera.transform.position;
		int gems = data.GetGem();
		Do("click GameOverMenu.OnClickFreeGift");
		// Opening the free gift moves the camera over the gift box on x.
		Assert.Equal(Find<FreeGiftBox>().transform.position.x, camera.transform.position.x);
		Do("wait 0.6", "click GameOverMenu.OnClickOpenGift", "wait 0.6");
		int gift = data.GetGem() - gems;
		Assert.InRange(gift, 50, 100);
		Assert.Equal("+" + gift, Find<GameOverMenu>().textFreeGiftGemCount.text);
		Do("click GameOverMenu.OnClickDoubleGift", "wait 0.5");
		// Doubling adds the same gift again, so a gift of 70 from 0 gems ends at 140.
		Assert.Equal(gems + 2 * gift, data.GetGem());
		Assert.True(Find<FreeGiftBox>().particle.isPlaying);
		Do("click GameOverMenu.OnClickCloseGiftMenu", "wait 0.6");
		// Closing the gift menu must return the camera exactly to where it was at game over.
		Assert.Equal(cameraAtGameOver, camera.transform.position);
		Assert.True(Find<GameOverMenu>().transformBestScore.anchoredPosition.x < 0f);
		Assert.False(data.IsGiftReady());
	}

	[Fact]
	public void EarnGemsByAd()
	{
		GameOverMenu menu = Find<GameOverMenu>();
		Find<GameData>().ResetGiftTime();
		Do("click MainMenu.OnClickPlay");
		// Each pass misses quickly and restarts, up to 20 times, until the game-over gem label
		// starts with EARN; one more run is then ended so that the label can be read at game over.
		for (int run = 0; run < 20 && !menu.textGemAds.text.StartsWith("EARN"); run++)
		{
			Do("touch 540");
			Steer(1f, 3f);
			Do("wait 0.6", "click GameOverMenu.OnClickRestart", "wait 0.6");
		}
		Do("touch 540");
		Steer(1f, 3f);
		Do("wait 0.6");
		// Substring(5) drops the first five characters of a label such as "EARN 35", leaving the
		// number of gems offered.
		int earned = int.Parse(menu.textGemAds.text.Substring(5));
		int gems = Find<GameData>().GetGem();
		Do("click GameOverMenu.OnClickEarnGemAd");
		Assert.InRange(earned, 20, 50);
		Assert.Equal(gems + earned, Find<GameData>().GetGem());
		Assert.Contains("Ad: rewarded video shown", Printed);
	}

	[Fact]
	public void RestartAndHome()
	{
		Play();
		Steer(1f, 3f);
		// Restart counts a second game, resets the score text to 0 and rebuilds the path so its
		// first tile is back at z 6.
		Do("wait 0.6", "click GameOverMenu.OnClickRestart", "wait 0.5");
		Player player = Find<Player>();
		Assert.Equal(2, Find<GameData>().GetTotalGamePlayed());
		Assert.Equal(Player.WAITING, player.GetPlayerStatus());
		Assert.Equal("0", Find<GameMenu>().textScore.text);
		Assert.Equal(6f, ((Transform)Field(Path[0], "tile")).position.z);
		Do("touch 540");
		Steer(2f);
		Steer(1f, 3f);
		// Going home after a 1.2 s wait must return the ball, camera and title to their starting
		// spots and re-enable the UI raycaster.
		Do("wait 0.6", "click GameOverMenu.OnClickHome", "wait 1.2");
		Assert.Equal(Player.IDLE, player.GetPlayerStatus());
		Assert.Equal(new Vector3(0f, 0.4f, 0f), player.transform.position);
		Assert.Equal(new Vector3(0f, 6f, -8f), Find<CameraPlayer>().transform.position);
		Assert.Equal(0f, Find<MainMenu>().transformTitle.anchoredPosition.x);
		Assert.True(Find<UnityEngine.UI.GraphicRaycaster>().enabled);
	}

	[Fact]
	public void ShareWritesAJpegAndSendsIt()
	{
		// Share is expected to write into this folder, so the files are listed before and after
		// and the difference is taken as the new image.
		string pictures = "/storage/emulated/0/Pictures";
		System.IO.Directory.CreateDirectory(pictures);
		string[] before = System.IO.Directory.GetFiles(pictures);
		Play();
		Steer(1f, 3f);
		Do("wait 0.6", "click GameOverMenu.OnClickShare");
		string[] written = System.IO.Directory.GetFiles(pictures).Except(before).ToArray();
		// The bytes are read and every new file is deleted before any assert, so a failing assert
		// leaves no files that would confuse a later run.
		byte[] jpeg = written.Length == 1 ? System.IO.File.ReadAllBytes(written[0]) : null;
		foreach (string file in written)
		{
			System.IO.File.Delete(file);
		}
		Assert.Single(written);
		Assert.EndsWith(".jpg", written[0]);
		// LibJpeg decodes the bytes to check that the image has the screen's size.
		using (BitMiracle.LibJpeg.JpegImage image = new BitMiracle.LibJpeg.JpegImage(new System.IO.MemoryStream(jpeg)))
		{
			Assert.Equal((Screen.width, Screen.height), (image.Width, image.Height));
		}
		Assert.Contains("startActivity(android.content.Intent)", Printed);
	}

	[Fact]
	public void BallShopSelectsAndBuys()
	{
		GameData data = Find<GameData>();
		MainMenu menu = Find<MainMenu>();
		Material ball = Find<Player>().GetComponent<MeshRenderer>().sharedMaterial;
		// The ball-select panel starts one canvas width to the right, off screen.
		Assert.Equal(800f * Screen.width / Screen.height, menu.transformSelectBall.anchoredPosition.x);
		// 310 gems pay for one 300-gem ball and leave 10; the 13 extra unlocks bring the count,
		// after this purchase, to where the collector achievement is reported.
		data.SetGem(310);
		for (int i = 0; i < 13; i++)
		{
			data.IncrementUnlockedBall();
		}
		Do("click MainMenu.OnClickBallShop", "wait 1.5", "click MainMenu.OnPointerDownNextBall", "click MainMenu.OnPointerUpNextBall", "wait 0.5",
			"click MainMenu.OnClickSelect", "wait 1.5");
		Assert.Equal(10, data.GetGem());
		Assert.True(data.IsBallUnlocked(1));
		Assert.Equal(1, data.GetCurrentBall());
		Assert.Equal("Ball1", Find<Player>().GetComponent<MeshRenderer>().sharedMaterial.name);
		Assert.True(Find<Balls>().transform.GetChild(1).GetChild(0).gameObject.activeSelf);
		Assert.Contains(GPGSIds.achievement_collector, Printed);
		// Holding Next for a whole second keeps the carousel turning; Select on a locked ball with
		// only 10 gems just plays the fail sound.
		Do("click MainMenu.OnPointerDownNextBall", "wait 1", "click MainMenu.OnPointerUpNextBall", "wait 0.5", "click MainMenu.OnClickSelect");
		Assert.EndsWith("Sound: purchase fail", Printed.Trim());
		Assert.Equal(1, data.GetCurrentBall());
		// 19 balls sit 360/19 degrees apart, so the y rotation divided by that spacing and rounded
		// gives the index; 57° gives 3.
		int index = (int)System.Math.Round(Find<Balls>().transform.rotation.eulerAngles.y / (360f / 19f));
		Assert.True(index > 2, "holding Next turns on by itself");
		// Stepping Prev that many times returns to ball 0, whose material must be the very object
		// noted at the start.
		for (int i = 0; i < index; i++)
		{
			Do("click MainMenu.OnPointerDownPrevBall", "click MainMenu.OnPointerUpPrevBall", "wait 0.5");
		}
		Do("click MainMenu.OnClickSelect");
		Assert.Equal(0, data.GetCurrentBall());
		Assert.Same(ball, Find<Player>().GetComponent<MeshRenderer>().sharedMaterial);
		Do("click MainMenu.OnClickHome", "wait 1");
		Assert.Equal(0f, Find<CameraPlayer>().transform.position.x);
		Assert.Equal(0f, menu.transformTitle.anchoredPosition.x);
	}

	[Fact]
	public void SettingsAreSavedAndApplied()
	{
		GameData data = Find<GameData>();
		// "slide 1" sets the sensitivity slider to 1 before the touch-up handler stores it.
		Do("click MainMenu.OnClickSetting", "wait 1", "click SettingMenu.OnClickSound", "click SettingMenu.OnClickAntiAliasing",
			"click SettingMenu.OnClickBatterySaver", "slide 1", "click SettingMenu.OnTouchUpSlider");
		Assert.False(data.IsSoundActivate());
		Assert.False(data.IsAntiAliasing());
		Assert.Equal(0, QualitySettings.antiAliasing);
		Assert.True(data.IsBatterySaver());
		Assert.Equal(50, Application.targetFrameRate);
		Assert.Equal(1f, data.GetTouchSensitivity());
		// With sensitivity 1 the factor must be 24 world units per 1080 pixels, compared to 5
		// decimals.
		Assert.Equal(24f / 1080f, (float)Field(Find<Player>(), "screenToWorld"), 5);
		Do("click SettingMenu.OnClickHome", "wait 1");
		Assert.Equal(0f, Find<MainMenu>().transformTitle.anchoredPosition.x);
		Assert.Equal(0f, Find<SettingMenu>().transformSetting.anchoredPosition.x);
	}

	/// <summary>Plays a short run and goes back to the main menu.</summary>
	protected void PlayAndGoHome()
	{
		Play();
		Steer(1f, 3f);
		Do("wait 0.6", "click GameOverMenu.OnClickHome", "wait 1.5");
	}

	[Fact]
	public void RateOpensTheStoreAndTheDialogAsksOnce()
	{
		Do("click MainMenu.OnClickRate", "wait 0.5");
		Assert.Contains("OpenURL: market://details?id=", Printed);
		// Four counted games plus the two runs below give six in all, two of them this session,
		// which brings up the dialog.
		for (int i = 0; i < 4; i++)
		{
			Find<GameData>().IncrementGamePlayed();
		}
		PlayAndGoHome();
		PlayAndGoHome();
		MainMenu menu = Find<MainMenu>();
		Assert.Equal(Vector3.one, menu.transformRateDialog.localScale);
		// Answer 2 hides the dialog and stops it from asking again.
		Do("click MainMenu.HideRateDialog 2", "wait 0.5");
		Assert.Equal(Vector3.zero, menu.transformRateDialog.localScale);
		Assert.False(Find<GameData>().IsShowRateDialog());
	}

	[Fact]
	public void InterstitialAfterAGame()
	{
		// The rate dialog is turned off, because RuleTests shows that no interstitial appears when
		// the dialog comes up.
		Find<GameData>().SetRateDialog(false);
		PlayAndGoHome();
		Assert.Contains("Ad: interstitial shown", Printed);
	}

	[Fact]
	public void PauseHidesScoreAndGems()
	{
		Play();
		Steer(2f);
		GameMenu menu = Find<GameMenu>();
		string score = menu.textScore.text, gems = menu.textGem.text;
		// Pausing must change both labels and resuming must restore them; a second resume must
		// leave them as they are.
		Do("pause");
		Assert.NotEqual(score, menu.textScore.text);
		Assert.NotEqual(gems, menu.textGem.text);
		Do("resume");
		Assert.Equal(score, menu.textScore.text);
		Assert.Equal(gems, menu.textGem.text);
		Do("resume");
		Assert.Equal(score, menu.textScore.text);
		Steer(1f, 3f);
		// The gift is doubled while paused; after resume and close, the gem label must match the
		// saved count.
		Do("wait 0.6", "click GameOverMenu.OnClickFreeGift", "wait 0.6", "click GameOverMenu.OnClickOpenGift", "wait 0.6",
			"pause", "click GameOverMenu.OnClickDoubleGift", "wait 0.5", "resume", "click GameOverMenu.OnClickCloseGiftMenu");
		Assert.Equal(Find<GameData>().GetGem().ToString(), menu.textGem.text);
	}

	[Fact]
	public void SceneryKeepsUpAndResets()
	{
		Transform river = Find<River>().transform;
		// The first river piece's start is noted so the reset on going home can be compared to it.
		Vector3 piece = river.GetChild(0).position;
		Play();
		Steer(8f);
		Transform player = Find<Player>().transform;
		// The camera follows 8 units behind the ball in z; the trail and line track follow it,
		// while the water and river pieces move ahead.
		Assert.Equal(player.position.z - 8f, Find<CameraPlayer>().transform.position.z, 3);
		Assert.Equal(player.position, Find<Trail>().transform.position);
		Assert.Equal(player.position.z, Find<LineTrack>().transform.position.z, 3);
		Assert.True(Find<River>().transformWater.position.z > player.position.z);
		Assert.True(river.GetChild(0).position.z > piece.z);
		Steer(1f, 3f);
		Do("wait 0.6", "click GameOverMenu.OnClickHome", "wait 0.1");
		// Going home puts the river piece back and the water at z 16.
		Assert.Equal(piece, river.GetChild(0).position);
		Assert.Equal(16f, Find<River>().transformWater.position.z);
	}
}

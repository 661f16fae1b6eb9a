/*
 * Runs the game-over flow: a second-chance panel that continues the run by rewarded ad or by
 * spending gems, then a results panel with the best score, an optional free gift or gem-ad offer,
 * and a row of buttons. Start sizes every panel from an aspect-derived screen width and parks it
 * off-screen, and LeanTween slides each one in or out. Gem totals live in gameMenu and are copied
 * into gameData after each change. The raycaster is switched off during transitions so clicks are
 * ignored until the next screen enables it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GameOverMenu : MonoBehaviour {

	/// <summary>
	/// Start reads GetComponents&lt;AudioSource&gt;()[1], so the object needs at least two
	/// AudioSources: the first for clicks and the second for the gift box.
	/// </summary>
	AudioSource audioButton, audioOpenBox;

	public GameData gameData;
	public Ads ads;
	public GameService gameService;
	public ScreenCapture screenCapture;
	/// <summary>
	/// cameraPlayer drives the gift-box camera moves, while cameraPLayer is only reset on the way
	/// home.
	/// </summary>
	public CameraPlayer cameraPlayer, cameraPLayer;
	public GraphicRaycaster raycaster;
	public MainMenu mainMenu;
	public GameMenu gameMenu;

	public LineTrack[] lineTracks;
	public Player player;
	public Track track;
	public River river;

	[Header("Menus")]
	public RectTransform transformBestScore;
	public RectTransform transformGemAds, transformGemAdsResult;
	public Text textBestScore, textGemAds, textGemAdsResult;
	/// <summary>
	/// Rolled in ShowMenu and paid out by EarnGemAd.
	/// </summary>
	private int gemAdsCount;
	public RectTransform transformFreeGift, transformOpenGift, transformDoubleGift, transformCloseGift, transformFreeGemCount;
	public Text textFreeGiftGemCount;
	public FreeGiftBox freeGiftBox;
	/// <summary>
	/// Rolled in ShowGiftMenu; DoubleGift adds the same amount a second time.
	/// </summary>
	private int giftGemCount;
	public RectTransform transformBttnAchiev, transformBttnLeader, transformBttnShare, transformBttnRestart, transformBttnHome;
	private RectTransform transformGameOver;

	public RectTransform transform2ndChance;
	public Image imageBttnContinueAd, imageBttnContinueGem;
	/// <summary>
	/// Seconds counted by Counter2Chance, stopping at 30.
	/// </summary>
	private int timer2Chance;
	private Coroutine coroutineCounter2Chance;

	private float ScreenWidth;
	/// <summary>
	/// Gem cost of a continue.
	/// </summary>
	private int requiredGem = 300;

	// Use this for initialization
	void Start () {
		audioButton = GetComponent<AudioSource>();
		audioOpenBox = GetComponents<AudioSource>()[1];

		// The canvas height is treated as 800 units and the width scales with the aspect ratio,
		// e.g. 1920x1080 gives 800 * 1.778 = 1422.2.
		ScreenWidth = 800f * ((float)Screen.width / Screen.height);

		transformGameOver = GetComponent<RectTransform>();
		transformGameOver.sizeDelta = new Vector2(ScreenWidth, 800 );
		// The whole panel sits one screen width to the right. Children tweened to x = -ScreenWidth
		// cancel that offset and appear, and tweening them back to 0 leaves them off-screen.
		transformGameOver.anchoredPosition = new Vector2(ScreenWidth, 0);

		transform2ndChance.sizeDelta = new Vector2(ScreenWidth, transform2ndChance.sizeDelta.y);
		RectTransform imageFreeGem = transform2ndChance.GetChild(1).GetComponent<RectTransform>();
		// Child index 1 must exist. It is offset down and left by 70% of its own width on both
		// axes.
		imageFreeGem.anchoredPosition = Vector2.one * (imageFreeGem.sizeDelta.x *(-0.7f));

		transformBestScore.sizeDelta = new Vector2(ScreenWidth, transformBestScore.sizeDelta.y);
		transformGemAds.sizeDelta = transformBestScore.sizeDelta;
		transformGemAdsResult.sizeDelta = transformGemAds.sizeDelta;
		transformFreeGift.sizeDelta = transformBestScore.sizeDelta;
		// With ScreenWidth 1422 and a button width of 100, x = -(711 - 60) - 1422 = -2073. The y
		// starts positive and every moveY to -y flips its sign, so each show needs exactly one
		// matching close.
		transformCloseGift.anchoredPosition = new Vector2(-(ScreenWidth* 0.5f - transformCloseGift.sizeDelta.x *0.6f) - ScreenWidth, transformCloseGift.sizeDelta.y *0.6f);
		// The y is negated here; ShowOpenGiftButton raises it to 150 and OnClickOpenGift lowers it
		// to -150.
		transformOpenGift.anchoredPosition = new Vector2(-ScreenWidth, transformOpenGift.anchoredPosition.y * -1);
		transformDoubleGift.anchoredPosition = new Vector2(-ScreenWidth, transformDoubleGift.anchoredPosition.y * -1);
		// Parked at y = 800 and dropped to 0 by ShowGiftMenu.
		transformFreeGemCount.anchoredPosition = new Vector2(-ScreenWidth, 800);
	}

	public void Show2ndChance(){
		raycaster.enabled = true;
		// Only the tint changes, so the ad button can still be clicked while greyed out.
		if (ads.IsRewardedVideoReady ()) {
			imageBttnContinueAd.color = Color.white;
		} else {
			imageBttnContinueAd.color = new Color(0.3f, 0.3f, 0.3f, 1);
		}
		// When the player cannot afford a continue, the two child elements of the gem button are
		// hidden as well.
		if (gameData.GetGem () >= requiredGem) {
			imageBttnContinueGem.color = Color.white;
			imageBttnContinueGem.transform.GetChild(0).gameObject.SetActive(true);
			imageBttnContinueGem.transform.GetChild(1).gameObject.SetActive(true);
		} else {
			imageBttnContinueGem.color = new Color(0.3f, 0.3f, 0.3f, 1);
			imageBttnContinueGem.transform.GetChild(0).gameObject.SetActive(false);
			imageBttnContinueGem.transform.GetChild(1).gameObject.SetActive(false);
		}
		LeanTween.moveX (transform2ndChance, -ScreenWidth, 0.5f).setEaseOutSine ();
	}

	public void Hide2ndChance(bool isContinue){
		// Slides the panel back out. A continue resumes the run through track.SecondChance and
		// clears both line tracks; a decline plays the click sound and opens the results once the
		// 0.5 s slide ends.
		LeanTween.moveX (transform2ndChance, 0f, 0.5f).setEaseOutSine ();
		if (isContinue) {
			track.SecondChance ();
			lineTracks[0].Reset ();
			lineTracks[1].Reset ();
		} else {
			if (gameData.IsSoundActivate ())
				audioButton.Play ();
			Invoke ("ShowMenu", 0.5f);
		}
	}

	public void StartTimer2Chance(){
		// Resets the count so a new 30-second window starts.
		timer2Chance = 0;
		coroutineCounter2Chance = StartCoroutine (Counter2Chance ());
	}

	public void StopTimer2Chance(){
		if (coroutineCounter2Chance != null) {
			StopCoroutine (coroutineCounter2Chance);
		}
		// timer2Chance keeps its value, so Is2ChanceUseable still reflects the stopped count.
		coroutineCounter2Chance = null;
	}

	public bool Is2ChanceUseable(){
		// True only at exactly 30. The coroutine breaks there, so the value stays 30 until
		// StartTimer2Chance resets it.
		if (timer2Chance == 30) {
			return true;
		}
		return false;
	}

	IEnumerator Counter2Chance(){
		while (true) {
			yield return new WaitForSeconds (1.0f);
			timer2Chance++;
			if (timer2Chance == 30) {
				break;
			}
		}
	}

	/// <summary>
	/// The caller must run this with StartCoroutine; it waits 0.5 s and then continues the run.
	/// </summary>
	public IEnumerator HideSecondChance(){
		yield return new WaitForSeconds (0.5f);
		Hide2ndChance (true);
	}

	public void OnClickContinueUsingGem(){
		if (gameData.IsSoundActivate ())
			audioButton.Play ();
		// Checked again because the greyed button still receives clicks. The run continues first
		// and the cost is deducted after, e.g. 450 gems become 150.
		if (gameData.GetGem () >= requiredGem) {
			Hide2ndChance (true);
			gameData.SetGem(gameData.GetGem() - requiredGem);
			gameMenu.SetGem (gameData.GetGem ());
		}
	}

	void ShowOpenGiftButton(){
		raycaster.enabled = true;
		LeanTween.moveY (transformOpenGift, 150, 0.5f).setEaseInOutSine ();
	}

	public void ShowGiftMenu(){
		raycaster.enabled = true;
		if (gameData.IsSoundActivate ()) {
			audioOpenBox.Play ();
		}
		// The integer Random.Range excludes its maximum, so this yields 5 to 10 times 10, i.e. 50,
		// 60 … 100 gems.
		giftGemCount = Random.Range (5, 11) * 10;
		textFreeGiftGemCount.text = "+" + giftGemCount;
		// The gems are credited immediately, before any doubling.
		gameMenu.AddGem (giftGemCount);
		gameData.SetGem (gameMenu.GetGem ());
		transformFreeGemCount.anchoredPosition = new Vector2(-ScreenWidth, 0);
		// When an ad is ready, the double button rises and the close button follows 1 s later;
		// otherwise only the close button appears.
		if (ads.IsRewardedVideoReady ()) {
			LeanTween.moveY (transformDoubleGift, 150, 0.5f).setEaseInOutSine ();
			LeanTween.moveY (transformCloseGift, transformCloseGift.anchoredPosition.y * -1, 0.5f).setEaseInOutSine ().setDelay (1);
		}else{
			LeanTween.moveY (transformCloseGift, transformCloseGift.anchoredPosition.y * -1, 0.5f).setEaseInOutSine ();
		}
	}
	public void OnClickCloseGiftMenu(){
		if (gameData.IsSoundActivate ())
			audioButton.Play ();
		// ShowMenu, invoked 0.5 s later, turns the raycaster back on.
		raycaster.enabled = false;
		cameraPlayer.BackToLastPos();
		freeGiftBox.Reset ();
		transformFreeGemCount.anchoredPosition = new Vector2(-ScreenWidth, 800);
		LeanTween.moveY (transformDoubleGift, -150, 0.5f).setEaseInOutSine ();
		LeanTween.moveY (transformCloseGift, transformCloseGift.anchoredPosition.y * -1, 0.5f).setEaseInOutSine ();
		Invoke ("ShowMenu", 0.5f);
		gameMenu.Invoke ("ShowScore", 0.5f);
	}

	public void OnClickOpenGift(){
		raycaster.enabled = false;
		if (gameData.IsSoundActivate ())
			audioButton.Play ();
		LeanTween.moveY (transformOpenGift, -150, 0.5f).setEaseInOutSine ();
		gameData.ResetGiftTime ();
		freeGiftBox.StopAnimation ();
		freeGiftBox.OpenGift ();
	}

	public void OnClickDoubleGift(){
		if (gameData.IsSoundActivate ())
			audioButton.Play ();
		// Offline, the click only plays the sound. The ad waits for the click clip's length so the
		// sound finishes first.
		if (Application.internetReachability != NetworkReachability.NotReachable) {
			raycaster.enabled = false;
			LeanTween.moveY (transformDoubleGift, -150, 0.5f).setEaseInOutSine ();
			Invoke ("ShowAdDoubleGift", audioButton.clip.length);
		}
	}

	void ShowAdDoubleGift(){
		// The argument is 1 here and 2 in OnClickEarnGemAd.
		ads.ShowRewardedAd (1);
		raycaster.enabled = true;
	}

	public void DoubleGift(){
		if (gameData.IsSoundActivate ()) {
			audioOpenBox.Play ();
		}
		freeGiftBox.PlayParticleSystem ();
		// The shown total is doubled, but only one more giftGemCount is added because the first
		// half was credited in ShowGiftMenu, e.g. 70 shows +140 for 140 gained in all.
		textFreeGiftGemCount.text = "+" + (giftGemCount * 2);
		gameMenu.AddGem (giftGemCount);
		gameData.SetGem (gameMenu.GetGem ());
	}

	public void EarnGemAd(){
		gameMenu.AddGem (gemAdsCount);
		gameData.SetGem (gameMenu.GetGem ());
		// Swaps the offer for the result: the offer moves to x = 0 (hidden) and the result moves
		// to -ScreenWidth (visible).
		transformGemAds.anchoredPosition = new Vector2 (0, transformGemAdsResult.anchoredPosition.y);
		transformGemAdsResult.anchoredPosition = new Vector2( -ScreenWidth, transformGemAdsResult.anchoredPosition.y);
	}

	public void ShowMenu(){
		// A tie with the stored best shows "BEST:" and leaves the saved score unchanged.
		if (gameMenu.GetSCore () > gameData.GetScore ()) {
			gameData.SetScore (gameMenu.GetSCore ());
			textBestScore.text = "NEW BEST: " + gameMenu.GetSCore();
		} else {
			textBestScore.text = "BEST: " + gameData.GetScore();
		}
		gameData.SetGem (gameMenu.GetGem ());

		gameService.UploadScoreToLeaderBorad (gameMenu.GetSCore ());
		int score = gameMenu.GetSCore ();
		// Thresholds are cumulative, e.g. a score of 600 unlocks the 50, 100 and 500 achievements.
		if (score > 999) {
			gameService.UnlockAchievement (GPGSIds.achievement_50_points);
			gameService.UnlockAchievement (GPGSIds.achievement_100_points);
			gameService.UnlockAchievement (GPGSIds.achievement_500_points);
			gameService.UnlockAchievement (GPGSIds.achievement_1000_points);
		} else if (score > 499) {
			gameService.UnlockAchievement (GPGSIds.achievement_50_points);
			gameService.UnlockAchievement (GPGSIds.achievement_100_points);
			gameService.UnlockAchievement (GPGSIds.achievement_500_points);
		} else if (score > 99) {
			gameService.UnlockAchievement (GPGSIds.achievement_50_points);
			gameService.UnlockAchievement (GPGSIds.achievement_100_points);
		} else if (score > 49) {
			gameService.UnlockAchievement (GPGSIds.achievement_50_points);
		}

		// Checked from the highest flag down, so only the best tier's branch runs, and it unlocks
		// every lower tier too.
		if (player.isPerfectL20) {
			gameService.UnlockAchievement (GPGSIds.achievement_5_perfect_landings);
			gameService.UnlockAchievement (GPGSIds.achievement_10_perfect_landings);
			gameService.UnlockAchievement (GPGSIds.achievement_15_perfect_landings);
			gameService.UnlockAchievement (GPGSIds.achievement_20_perfect_landings);
		} else if (player.isPerfectL15) {
			gameService.UnlockAchievement (GPGSIds.achievement_5_perfect_landings);
			gameService.UnlockAchievement (GPGSIds.achievement_10_perfect_landings);
			gameService.UnlockAchievement (GPGSIds.achievement_15_perfect_landings);
		} else if (player.isPerfectL10) {
			gameService.UnlockAchievement (GPGSIds.achievement_5_perfect_landings);
			gameService.UnlockAchievement (GPGSIds.achievement_10_perfect_landings);
		} else if (player.isPerfectL5) {
			gameService.UnlockAchievement (GPGSIds.achievement_5_perfect_landings);
		}

		track.StopColorChanging ();
		raycaster.enabled = true;

		LeanTween.moveX (transformBestScore, -ScreenWidth, 0.5f).setEase(LeanTweenType.easeOutQuad);
		// A ready gift takes precedence. Otherwise, with an ad ready, Random.Range(0, 3) yields 0,
		// 1 or 2, so the gem offer appears one time in three and pays 20 to 50 gems.
		if (gameData.IsGiftReady ()) {
			LeanTween.moveX (transformFreeGift, -ScreenWidth, 0.5f).setEase(LeanTweenType.easeOutQuad).setDelay(0.1f);
		} else if (ads.IsRewardedVideoReady() && Random.Range(0, 3) == 1) {
			gemAdsCount = Random.Range (2, 6) * 10;
			textGemAds.text = "EARN " + gemAdsCount;
			textGemAdsResult.text = "+" + gemAdsCount;
			LeanTween.moveX (transformGemAds, -ScreenWidth, 0.5f).setEase(LeanTweenType.easeOutQuad).setDelay(0.1f);
		}
		// The buttons sit 75 units apart around the centre and arrive 0.1 s after one another.
		LeanTween.moveX (transformBttnAchiev, -150f - ScreenWidth, 0.5f).setEase(LeanTweenType.easeOutQuad).setDelay(0.2f);
		LeanTween.moveX (transformBttnLeader, -75f - ScreenWidth, 0.5f).setEase(LeanTweenType.easeOutQuad).setDelay(0.3f);
		LeanTween.moveX (transformBttnShare, 0f - ScreenWidth, 0.5f).setEase(LeanTweenType.easeOutQuad).setDelay(0.4f);
		LeanTween.moveX (transformBttnRestart, 75f - ScreenWidth, 0.5f).setEase(LeanTweenType.easeOutQuad).setDelay(0.5f);
		LeanTween.moveX (transformBttnHome, 150f - ScreenWidth, 0.5f).setEase(LeanTweenType.easeOutQuad).setDelay(0.6f);
	}

	public void HideMenu(){
		// Returns every element to its parked position, including panels that were never shown,
		// staggered in reverse order.
		LeanTween.moveX (transformBestScore, 0f, 0.5f).setEase(LeanTweenType.easeInQuad);
		LeanTween.moveX (transformFreeGift, 0f, 0.5f).setEase(LeanTweenType.easeInQuad).setDelay(0.1f);
		LeanTween.moveX (transformGemAds, 0f, 0.5f).setEase(LeanTweenType.easeInQuad).setDelay(0.1f);
		LeanTween.moveX (transformGemAdsResult, 0f, 0.5f).setEase(LeanTweenType.easeInQuad).setDelay(0.1f);
		LeanTween.moveX (transformBttnHome, 150f, 0.5f).setEase(LeanTweenType.easeInQuad).setDelay(0.1f);
		LeanTween.moveX (transformBttnRestart, 75f, 0.5f).setEase(LeanTweenType.easeInQuad).setDelay(0.2f);
		LeanTween.moveX (transformBttnShare, 0f, 0.5f).setEase(LeanTweenType.easeInQuad).setDelay(0.3f);
		LeanTween.moveX (transformBttnLeader, -75f, 0.5f).setEase(LeanTweenType.easeInQuad).setDelay(0.4f);
		LeanTween.moveX (transformBttnAchiev, -150f, 0.5f).setEase(LeanTweenType.easeInQuad).setDelay(0.5f);
	}

	public void OnClickEarnGemAd(){
		if (gameData.IsSoundActivate ())
			audioButton.Play ();
		ads.ShowRewardedAd (2);
	}

	public void OnClickFreeGift(){
		if (gameData.IsSoundActivate ())
			audioButton.Play ();
		cameraPlayer.MoveToGiftBoxLocation();
		gameMenu.HideScore ();
		freeGiftBox.StartAnimation ();
		// The results slide away, then the open-gift button appears after 0.5 s.
		HideMenu ();
		Invoke ("ShowOpenGiftButton", 0.5f);
	}

	public void OnClickShare(){
		if (gameData.IsSoundActivate ())
			audioButton.Play ();
		screenCapture.Share ();
	}
	public void OnClickRestart(){
		if (gameData.IsSoundActivate ())
			audioButton.Play ();
		gameData.IncrementGamePlayed ();
		raycaster.enabled = false;
		// Restart passes 0 to player.Reset, while Home passes -1 and also resets cameraPLayer.
		player.Reset (0);
		track.Reset ();
		river.Reset ();
		lineTracks [0].Reset ();
		lineTracks [1].Reset ();
		HideMenu ();
		gameMenu.Show ();
	}

	public void OnClickHome(){
		if (gameData.IsSoundActivate ())
			audioButton.Play ();
		raycaster.enabled = false;
		player.Reset (-1);
		track.Reset ();
		cameraPLayer.Reset ();
		river.Reset ();
		lineTracks[0].Reset ();
		lineTracks[1].Reset ();
		HideMenu ();
		gameMenu.HideGameMenu ();
		// The main menu opens only after the 0.5 s slide-out.
		Invoke ("ShowMainMenu", 0.5f);
	}

	void ShowMainMenu(){
		mainMenu.ShowMainMenu ();
	}

	// Update is called once per frame
	void Update () {
	
	}
}

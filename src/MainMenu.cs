/*
 * Drives the main menu and the ball shop as two screen-wide pages. The menu sits at x 0, while the
 * shop controls start one ScreenWidth to the right, and LeanTween slides them across. Button
 * handlers turn off the GraphicRaycaster before each transition, and tween completion callbacks
 * turn it back on, so input is ignored mid-animation. The shop is a 19-slot carousel in which
 * indexPlayer tracks the ball in front and isBallsRotate blocks overlapping spins. Holding next or
 * prev for over half a second hands the stepping to a coroutine.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{
  public Ads ads;
  public GameData gameData;
  public GameService gameService;

  public RectTransform transformTitle;
  public RectTransform trandformBttnPlay;
  public RectTransform transformBttnAchiev;
  public RectTransform transformBttnLeader;
  public RectTransform transformBttnRate;
  public RectTransform transformBttnShop;
  public RectTransform transformBttnSetting;
  public RectTransform transformGem;
  public RectTransform transformNextBall;
  public RectTransform transformPrevBall;
  public RectTransform transformSelectBall;
  public RectTransform transformBack;

  public RectTransform transformRateDialog;
  public Image imageBgRateDialog;
  /// <summary>
  /// Limits the rate dialog to one appearance per component lifetime, whatever GameData says.
  /// </summary>
  bool isRateDialogShowed = false;

  public Text textGem;
  public GraphicRaycaster raycaster;
  public GameMenu gameMenu;
  public SettingMenu settingMenu;
  public Player player;
  public Transform transformBalls;
  public GameObject objectOk;
  public GameObject Object300Gem;
  public Transform transformCamera;

  public MeshRenderer rendererPlayer;
  public Material[] materialPlayer;
  public Balls balls;

  /// <summary>
  /// Games started since this component was created, unlike GameData's persistent total; it gates
  /// the rate dialog and interstitials.
  /// </summary>
  int gamePlayedCounter = 0;

  AudioSource audioButton;
  AudioSource audioPurchaseSuccess;
  AudioSource audioPurchaseFail;

  /// <summary>
  /// Degrees per carousel slot: 360/19 is about 18.95, giving 19 balls with indices 0 to 18.
  /// </summary>
  float angleStep;
  float timerNextBall;
  float timerPrevBall;
  /// <summary>
  /// True while a carousel spin or hold-scroll runs; pointer-down and tap handlers ignore input
  /// while it is set.
  /// </summary>
  bool isBallsRotate = false;
  bool isBttnNextPressed = false;
  bool isBttnPrevPressed = false;
  /// <summary>
  /// These flags stop Update from starting a second hold-scroll coroutine while one is running.
  /// </summary>
  bool isNextCoroutine = false;
  bool isPrevCoroutine = false;
  int indexPlayer;
  RectTransform transformMainMenu;
  /// <summary>
  /// Width of one page in canvas units, assuming an 800-unit-tall canvas.
  /// </summary>
  float ScreenWidth;

  void Start()
  {
    // Needs at least three AudioSource components in this order: button click, purchase success,
    // purchase fail.
    AudioSource[] audios = GetComponents<AudioSource>();
    audioButton = audios[0];
    audioPurchaseSuccess = audios[1];
    audioPurchaseFail = audios[2];

    // Width scaled to the 800-unit height by aspect ratio; for example, 1920x1080 gives 800 ×
    // 1.778, about 1422.2.
    ScreenWidth = 800f * ((float)Screen.width / Screen.height);
    transformMainMenu = GetComponent<RectTransform>();
    transformMainMenu.sizeDelta = new Vector2(ScreenWidth, 800f);
    trandformBttnPlay.sizeDelta = new Vector2(ScreenWidth, 800f);
    transformGem.anchoredPosition = new Vector2(480f, -30f);
    angleStep = 360f / 19f;
    textGem.text = gameData.GetGem().ToString();

    // Parks the gem counter near the right edge of the shop page, one ScreenWidth offscreen to the
    // right.
    transformGem.anchoredPosition = new Vector2(ScreenWidth / 2f - transformGem.sizeDelta.x * 0.6f + ScreenWidth, -30f);

    // Shifts next and prev onto the offscreen shop page while keeping their designed offsets;
    // ShowShopMenu later subtracts the same amount.
    transformNextBall.anchoredPosition = new Vector2(
      transformNextBall.anchoredPosition.x + ScreenWidth,
      transformNextBall.anchoredPosition.y
    );

    transformPrevBall.anchoredPosition = new Vector2(
      transformPrevBall.anchoredPosition.x + ScreenWidth,
      transformPrevBall.anchoredPosition.y
    );

    transformSelectBall.anchoredPosition = new Vector2(ScreenWidth, transformSelectBall.anchoredPosition.y);
    transformBack.anchoredPosition = new Vector2(-(ScreenWidth / 2f - transformBack.sizeDelta.y * 0.6f) + ScreenWidth, transformBack.sizeDelta.y * -0.6f);

    objectOk.SetActive(true);
    Object300Gem.SetActive(false);

    indexPlayer = gameData.GetCurrentBall();

    // Turns the carousel so the saved ball faces front; for example, ball 3 adds 3 × 18.95, about
    // 56.8 degrees.
    transformBalls.rotation = Quaternion.Euler(
      0f,
      transformBalls.rotation.eulerAngles.y + angleStep * gameData.GetCurrentBall(),
      0f
    );
    rendererPlayer.sharedMaterial = materialPlayer[indexPlayer];
    // The dialog starts scaled to zero, and its backdrop must not catch clicks until
    // ShowRateDialog.
    imageBgRateDialog.raycastTarget = false;
    transformRateDialog.localScale = Vector3.zero;
  }

  void Update()
  {
    // Press-and-hold: the timer counts only while the button is down and no coroutine runs. After
    // 0.5 s it starts the coroutine, but it waits for any tap spin to finish first.
    if (isBttnNextPressed && !isNextCoroutine)
    {
      timerNextBall += Time.deltaTime;
      if (timerNextBall > 0.5f && !isBallsRotate)
      {
        StartCoroutine(SwitchNextBall());
      }
    }

    if (isBttnPrevPressed && !isPrevCoroutine)
    {
      timerPrevBall += Time.deltaTime;
      if (timerPrevBall > 0.5f && !isBallsRotate)
      {
        StartCoroutine(SwitchPrevBall());
      }
    }
  }

  void EnableGui()
  {
    raycaster.enabled = true;
  }

  /// <summary>
  /// Public and also started by name through Invoke from OnClickHome and SettingMenu, so renaming
  /// it breaks those calls without a compile error.
  /// </summary>
  public void ShowMainMenu()
  {
    textGem.text = gameData.GetGem().ToString();
    // While the rate prompt is enabled it takes the place of interstitials. It shows after at
    // least two games this session once the total exceeds 5, and otherwise nothing shows. Once the
    // prompt is disabled, an interstitial follows one second after any played game.
    if (gameData.IsShowRateDialog())
    {
      if (gamePlayedCounter > 1 && gameData.GetTotalGamePlayed() > 5 && !isRateDialogShowed)
      {
        ShowRateDialog();
        isRateDialogShowed = true;
      }
    }
    else
    {
      if (gamePlayedCounter > 0)
      {
        ads.Invoke("ShowInterstitial",1.0f);
      }
    }

    // Buttons slide back to fixed x slots 150, 75, 0, -75 and -150 with a 0.1 s stagger; only the
    // title tween re-enables input.
    LeanTween.moveX(transformTitle, 0f, 0.5f).setEase(LeanTweenType.easeOutCubic).setOnComplete(EnableGUI);
    LeanTween.moveX(trandformBttnPlay, 0f, 0.5f).setEase(LeanTweenType.easeOutCubic);
    LeanTween.moveX(transformBttnSetting, 150f, 0.5f).setEase(LeanTweenType.easeOutCubic).setDelay(0.1f);
    LeanTween.moveX(transformBttnShop, 75f, 0.5f).setEase(LeanTweenType.easeOutCubic).setDelay(0.2f);
    LeanTween.moveX(transformBttnRate, 0f, 0.5f).setEase(LeanTweenType.easeOutCubic).setDelay(0.3f);
    LeanTween.moveX(transformBttnLeader, -75f, 0.5f).setEase(LeanTweenType.easeOutCubic).setDelay(0.4f);
    LeanTween.moveX(transformBttnAchiev, -150f, 0.5f).setEase(LeanTweenType.easeOutCubic).setDelay(0.5f);
  }

  void HideMainMenu()
  {
    // Moves each element one ScreenWidth left of its slot, keeping its offset, so ShowMainMenu can
    // return them to absolute targets.
    LeanTween.moveX(transformTitle, -ScreenWidth, 0.5f).setEase(LeanTweenType.easeOutCubic);
    LeanTween.moveX(trandformBttnPlay, -ScreenWidth, 0.5f).setEase(LeanTweenType.easeOutCubic);
    LeanTween.moveX(transformBttnAchiev, -150f - ScreenWidth, 0.5f).setEase(LeanTweenType.easeOutCubic).setDelay(0.05f);
    LeanTween.moveX(transformBttnLeader, -75f - ScreenWidth, 0.5f).setEase(LeanTweenType.easeOutCubic).setDelay(0.1f);
    LeanTween.moveX(transformBttnRate, -ScreenWidth, 0.5f).setEase(LeanTweenType.easeOutCubic).setDelay(0.15f);
    LeanTween.moveX(transformBttnShop, 75f - ScreenWidth, 0.5f).setEase(LeanTweenType.easeOutCubic).setDelay(0.2f);
    LeanTween.moveX(transformBttnSetting, 150f - ScreenWidth, 0.5f).setEase(LeanTweenType.easeOutCubic).setDelay(0.25f);
  }

  /// <summary>
  /// Started by name through Invoke. It subtracts ScreenWidth from current positions, so elements
  /// must be resting at their offscreen spots; only the back-button tween restores input.
  /// </summary>
  void ShowShopMenu()
  {
    LeanTween.moveX(transformGem, transformGem.anchoredPosition.x - ScreenWidth, 0.5f).setEase(LeanTweenType.easeOutCubic);
    LeanTween.moveX(transformBack, transformBack.anchoredPosition.x - ScreenWidth, 0.5f).setEase(LeanTweenType.easeOutCubic).setOnComplete(EnableGUI);
    LeanTween.moveX(transformPrevBall, transformPrevBall.anchoredPosition.x - ScreenWidth, 0.5f).setEase(LeanTweenType.easeOutCubic).setDelay(0.1f);
    LeanTween.moveX(transformSelectBall, 0f, 0.5f).setEase(LeanTweenType.easeOutCubic).setDelay(0.2f);
    LeanTween.moveX(transformNextBall, transformNextBall.anchoredPosition.x - ScreenWidth, 0.5f).setEase(LeanTweenType.easeOutCubic).setDelay(0.3f);
  }

  /// <summary>
  /// Returns shop controls to absolute offscreen positions rather than adding ScreenWidth, so
  /// repeated visits do not drift; prev and next go to ±113 around the page centre.
  /// </summary>
  void HideShopMenu()
  {
    LeanTween.moveX(transformGem, ScreenWidth / 2f - transformGem.sizeDelta.x * 0.7f + ScreenWidth, 0.5f).setEase(LeanTweenType.easeOutCubic);
    LeanTween.moveX(transformBack, -(ScreenWidth / 2f - transformBack.sizeDelta.y * 0.7f) + ScreenWidth, 0.5f).setEase(LeanTweenType.easeOutCubic);
    LeanTween.moveX(transformPrevBall, -113f + ScreenWidth, 0.5f).setEase(LeanTweenType.easeOutCubic);
    LeanTween.moveX(transformSelectBall, ScreenWidth, 0.5f).setEase(LeanTweenType.easeOutCubic);
    LeanTween.moveX(transformNextBall, 113f + ScreenWidth, 0.5f).setEase(LeanTweenType.easeOutCubic);
  }

  void EnableGUI()
  {
    raycaster.enabled = true;
  }

  public void OnClickPlay()
  {
    if (gameData.IsSoundActivate())
    {
      audioButton.Play();
    }

    raycaster.enabled = false;
    // Counts the game both in GameData and in the session counter that ShowMainMenu reads when the
    // player comes back.
    gameData.IncrementGamePlayed();
    gamePlayedCounter++;
    HideMainMenu();
    gameMenu.Show();
    player.SetPlayerStatus(Player.WAITING);
  }

  public void OnClickRate()
  {
    if (gameData.IsSoundActivate())
    {
      audioButton.Play();
    }

    // Waits for the click clip's length before leaving the app so the sound can finish; the delay
    // applies even when sound is off.
    Invoke("OpenPlayStoreMarket", audioButton.clip.length);
  }

  void OpenPlayStoreMarket()
  {
    Application.OpenURL("market://details?id=com.example.bounce");
  }

  public void OnClickBallShop()
  {
    if (gameData.IsSoundActivate())
    {
      audioButton.Play();
    }

    raycaster.enabled = false;
    // The camera pans to x 20 over 1 s, after the same 0.3 s delay that ShowShopMenu waits.
    LeanTween.moveX(transformCamera.gameObject, 20f, 1f).setEase(LeanTweenType.easeInOutSine).setDelay(0.3f);
    HideMainMenu();
    Invoke("ShowShopMenu", 0.3f);
  }

  public void OnClickSetting()
  {
    if (gameData.IsSoundActivate())
    {
      audioButton.Play();
    }

    raycaster.enabled = false;
    HideMainMenu();
    // Settings slide in after 0.5 s, the length of the hide tweens.
    settingMenu.Invoke("Show", 0.5f);
  }

  public void OnClickHome()
  {
    if (gameData.IsSoundActivate())
    {
      audioButton.Play();
    }

    raycaster.enabled = false;
    HideShopMenu();
    // The main menu returns 0.3 s after the shop starts sliding out, while the camera pans back to
    // x 0.
    Invoke("ShowMainMenu", 0.3f);
    LeanTween.moveX(transformCamera.gameObject, 0f, 1f).setEase(LeanTweenType.easeInOutSine);
  }

  void ShowRateDialog()
  {
    imageBgRateDialog.raycastTarget = true;
    // Fades the backdrop alpha from 0 to 0.7 over 0.25 s through OnUpdateRateDialog while the
    // panel grows to full size.
    LeanTween.value(0f, 0.7f, 0.25f).setOnUpdate(OnUpdateRateDialog);
    LeanTween.scale(transformRateDialog, Vector3.one, 0.5f);
  }

  /// <summary>
  /// Called from the dialog's buttons. Code 1 turns the prompt off for good and opens the store
  /// page, and 2 only turns it off. Any other code just closes it, leaving GameData's flag set so
  /// the prompt can return in a later session.
  /// </summary>
  public void HideRateDialog(int callbackCode)
  {
    raycaster.enabled = false;
    if (gameData.IsSoundActivate())
    {
      audioButton.Play();
    }

    imageBgRateDialog.raycastTarget = false;
    LeanTween.value(0.7f, 0f, 0.25f).setOnUpdate(OnUpdateRateDialog);
    // Input comes back only when the shrink finishes.
    LeanTween.scale(transformRateDialog, Vector3.zero, 0.3f).setOnComplete(EnableGUI);

    switch (callbackCode)
    {
      case 1:
        gameData.SetRateDialog(false);
        Application.OpenURL("market://details?id=com.example.bounce");
        break;
      case 2:
        gameData.SetRateDialog(false);
        break;
    }
  }

  void OnUpdateRateDialog(float value)
  {
    // Keeps the backdrop white and changes only its alpha.
    imageBgRateDialog.color = new Color(1f, 1f, 1f, value);
  }

  void FinishRotateBalls()
  {
    isBallsRotate = false;
  }

  public void OnPointerDownNextBall()
  {
    // Ignored during a spin, so a press cannot start a hold-scroll over a running tween.
    if (!isBallsRotate)
    {
      isBttnNextPressed = true;
    }
  }

  public void OnPointerUpNextBall()
  {
    if (gameData.IsSoundActivate())
    {
      audioButton.Play();
    }

    // A release within 0.5 s is a tap that moves one step; for example, next from 18 wraps to 0.
    // After a hold, the timer exceeds 0.5 and the coroutine has already stepped, so no extra step
    // is taken.
    if (timerNextBall <= 0.5f && !isBallsRotate)
    {
      isBallsRotate = true;
      LeanTween.rotateY(transformBalls.gameObject, transformBalls.rotation.eulerAngles.y + angleStep, 0.3f).setEase(LeanTweenType.easeInOutSine).setOnComplete(FinishRotateBalls);
      indexPlayer++;
      if (indexPlayer > 18)
      {
        indexPlayer = 0;
      }
      SetBttnSelect();
    }
    // Clearing the flag ends the hold-scroll loop, and resetting the timer readies the next press.
    isBttnNextPressed = false;
    timerNextBall = 0f;
  }

  /// <summary>
  /// Steps one slot every 0.35 s while the button stays down. Each 0.3 s tween ends before the next
  /// starts, so reading the current y angle lands on whole slots. The flag is checked only after
  /// each wait, so a step already taken stays.
  /// </summary>
  IEnumerator SwitchNextBall()
  {
    isNextCoroutine = true;
    isBallsRotate = true;
    while (isBttnNextPressed)
    {
      LeanTween.rotateY(transformBalls.gameObject, transformBalls.rotation.eulerAngles.y + angleStep, 0.3f).setEase(LeanTweenType.easeInOutSine);
      indexPlayer++;
      if (indexPlayer > 18)
      {
        indexPlayer = 0;
      }
      yield return new WaitForSeconds(0.35f);
    }
    // The select button is refreshed once at the end, not on every step.
    SetBttnSelect();
    isNextCoroutine = false;
    FinishRotateBalls();
  }

  public void OnPointerDownPrevBall()
  {
    if (!isBallsRotate)
    {
      isBttnPrevPressed = true;
    }
  }

  public void OnPointerUpPrevBall()
  {
    if (gameData.IsSoundActivate())
    {
      audioButton.Play();
    }

    // Mirror of the next-button tap with the angle subtracted; prev from 0 wraps to 18.
    if (timerPrevBall <= 0.5f && !isBallsRotate)
    {
      isBallsRotate = true;
      LeanTween.rotateY(transformBalls.gameObject, transformBalls.rotation.eulerAngles.y - angleStep, 0.3f).setEase(LeanTweenType.easeInOutSine).setOnComplete(FinishRotateBalls);
      indexPlayer--;
      if (indexPlayer < 0)
      {
        indexPlayer = 18;
      }
      SetBttnSelect();
    }
    isBttnPrevPressed = false;
    timerPrevBall = 0f;
  }

  /// <summary>
  /// Mirror of SwitchNextBall, stepping backwards and wrapping 0 to 18.
  /// </summary>
  IEnumerator SwitchPrevBall()
  {
    isPrevCoroutine = true;
    isBallsRotate = true;
    while (isBttnPrevPressed)
    {
      LeanTween.rotateY(transformBalls.gameObject, transformBalls.rotation.eulerAngles.y - angleStep, 0.3f).setEase(LeanTweenType.easeInOutSine);
      indexPlayer--;
      if (indexPlayer < 0)
      {
        indexPlayer = 18;
      }
      yield return new WaitForSeconds(0.35f);
    }
    SetBttnSelect();
    isPrevCoroutine = false;
    FinishRotateBalls();
  }

  public void OnClickSelect()
  {
    // Unlocked balls are selected at once; locked ones cost 300 gems, and buying also makes the
    // ball current.
    if (gameData.IsBallUnlocked(indexPlayer))
    {
      if (gameData.IsSoundActivate())
      {
        audioButton.Play();
      }
      rendererPlayer.sharedMaterial = materialPlayer[indexPlayer];
      gameData.SetCurrentBall(indexPlayer);
    }
    else
    {
      if (gameData.GetGem() >= 300)
      {
        if (gameData.IsSoundActivate())
        {
          audioPurchaseSuccess.Play();
        }
        // Deducts gems and refreshes the label before storing the unlock in GameData and showing
        // it through Balls.
        gameData.SetGem(gameData.GetGem() - 300);
        textGem.text = gameData.GetGem().ToString();
        gameData.UnlockBall(indexPlayer);
        rendererPlayer.sharedMaterial = materialPlayer[indexPlayer];
        balls.UnlockBall(indexPlayer);
        SetBttnSelect();
        rendererPlayer.sharedMaterial = materialPlayer[indexPlayer];
        gameData.SetCurrentBall(indexPlayer);

        gameData.IncrementUnlockedBall();
        // Fires the collector achievement on each purchase once the count passes 14, that is, from
        // the 15th unlocked ball on.
        if (gameData.GetUnlocketBallCount() > 14)
        {
          gameService.UnlockAchievement(GPGSIds.achievement_collector);
        }
      }
      else
      {
        // With fewer than 300 gems nothing changes except the fail sound.
        if (gameData.IsSoundActivate())
        {
          audioPurchaseFail.Play();
        }
      }
    }
  }

  void SetBttnSelect()
  {
    // Shows the OK mark for unlocked balls and the 300-gem price otherwise.
    if (gameData.IsBallUnlocked(indexPlayer))
    {
      objectOk.SetActive(true);
      Object300Gem.SetActive(false);
    }
    else
    {
      objectOk.SetActive(false);
      Object300Gem.SetActive(true);
    }
  }
}

/*
 * Runs the settings panel. On Start it parks itself one ScreenWidth right and applies the stored
 * sound, anti-aliasing and battery-saver choices to the engine and checkboxes. Each toggle flips
 * the GameData flag, the engine setting and the sprite together, and Home slides the panel out and
 * asks MainMenu to return.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingMenu : MonoBehaviour
{
  public GraphicRaycaster raycaster;
  public MainMenu mainMenu;
  public Player player;

  public Sprite spriteChecked;
  public Sprite spriteUnchecked;
  public RectTransform transformSetting;
  public Image imageBttnSound;
  public Image imageBttnAA;
  public Image imageBttnBS;
  public Scrollbar scrollBarSensitivity;

  float sliderValue;

  AudioSource audioButton;
  AudioSource audioSetting;
  float ScreenWidth;

  void Start()
  {
    // GetComponent returns the first AudioSource, so the object needs at least two: the click
    // sound first and the toggle sound second.
    audioButton = GetComponent<AudioSource>();
    audioSetting = GetComponents<AudioSource>()[1];
    ScreenWidth = 800f * ((float)Screen.width / Screen.height);
    GetComponent<RectTransform>().anchoredPosition = new Vector2(ScreenWidth, 0f);
    if (GameData.instance.IsSoundActivate())
    {
      imageBttnSound.sprite = spriteChecked;
    }
    else
    {
      imageBttnSound.sprite = spriteUnchecked;
    }

    if (GameData.instance.IsAntiAliasing())
    {
      // Anti-aliasing uses 2 samples when on and 0 when off, matching OnClickAntiAliasing.
      QualitySettings.antiAliasing = 2;
      imageBttnAA.sprite = spriteChecked;
    }
    else
    {
      QualitySettings.antiAliasing = 0;
      imageBttnAA.sprite = spriteUnchecked;
    }

    if (GameData.instance.IsBatterySaver())
    {
      // Battery saver caps the frame rate at 50 instead of 60, matching OnClickBatterySaver.
      Application.targetFrameRate = 50;
      imageBttnBS.sprite = spriteChecked;
    }
    else
    {
      Application.targetFrameRate = 60;
      imageBttnBS.sprite = spriteUnchecked;
    }

    // The listener only caches the value; it reaches GameData when the touch ends, in
    // OnTouchUpSlider.
    scrollBarSensitivity.value = sliderValue = GameData.instance.GetTouchSensitivity();
    scrollBarSensitivity.onValueChanged.AddListener(OnSliderChange);
  }

  void Update()
  {

  }

  void OnSliderChange(float value)
  {
    sliderValue = value;
  }

  void EnableUI()
  {
    raycaster.enabled = true;
  }

  public void Show()
  {
    // Enables input at once, without waiting for the 0.5 s slide; Hide moves transformSetting back
    // to x 0.
    raycaster.enabled = true;
    LeanTween.moveX(transformSetting, -ScreenWidth, 0.5f).setEaseInOutSine();
  }

  void Hide()
  {
    LeanTween.moveX(transformSetting, 0f, 0.5f).setEaseInOutSine();
  }

  public void OnTouchUpSlider()
  {
    Debug.Log("OnTouchUpSlider");
    // Stores the cached value first, then tells the player to refresh its steering sensitivity.
    GameData.instance.SetTouchSensitivity(sliderValue);
    player.SetSteeringSensitivity();
  }

  public void OnClickSound()
  {
    // Plays the toggle sound only when switching sound on, after the flag is set, so turning it
    // off stays silent.
    if (GameData.instance.IsSoundActivate())
    {
      GameData.instance.SetSound(false);
      imageBttnSound.sprite = spriteUnchecked;
    }
    else
    {
      imageBttnSound.sprite = spriteChecked;
      GameData.instance.SetSound(true);
      audioSetting.Play();
    }
  }

  public void OnClickAntiAliasing()
  {
    if (GameData.instance.IsSoundActivate())
    {
      audioSetting.Play();
    }

    if (GameData.instance.IsAntiAliasing())
    {
      GameData.instance.SetAntiAliasing(false);
      QualitySettings.antiAliasing = 0;
      imageBttnAA.sprite = spriteUnchecked;
    }
    else
    {
      GameData.instance.SetAntiAliasing(true);
      QualitySettings.antiAliasing = 2;
      imageBttnAA.sprite = spriteChecked;
    }
  }

  public void OnClickBatterySaver()
  {
    if (GameData.instance.IsSoundActivate())
    {
      audioSetting.Play();
    }

    if (GameData.instance.IsBatterySaver())
    {
      GameData.instance.SetBatterySaver(false);
      Application.targetFrameRate = 60;
      imageBttnBS.sprite = spriteUnchecked;
    }
    else
    {
      GameData.instance.SetBatterySaver(true);
      Application.targetFrameRate = 50;
      imageBttnBS.sprite = spriteChecked;
    }
  }

  public void OnClickHome()
  {
    if (GameData.instance.IsSoundActivate())
    {
      audioButton.Play();
    }

    raycaster.enabled = false;
    Hide();
    // MainMenu.ShowMainMenu is started by name 0.4 s into the 0.5 s hide slide.
    mainMenu.Invoke("ShowMainMenu", 0.4f);
  }
}

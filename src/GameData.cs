/*
 * Wraps PlayerPrefs behind typed getters and setters. Nothing is cached: each getter reads storage
 * and each setter writes at once. Awake publishes the component in the static instance. Counters
 * such as games played and owned balls are bumped by reading the stored value and writing it back
 * plus one. The gift timer keeps DateTime ticks as a string and compares them with the current
 * local time.
 */
using UnityEngine;

/// <summary>
/// Saved state, kept in PlayerPrefs. Bools are stored as ints, 1 for true.
/// </summary>
public class GameData : MonoBehaviour
{
	public static GameData instance;

	private const string KEY_GEM = "gem";
	private const string KEY_SCORE = "score";
	private const string KEY_SOUND = "sound";
	private const string KEY_ANTI_ALIASING = "antiAliasing";
	private const string KEY_BATTERY_SAVER = "batterySaver";
	private const string KEY_TOUCH_SENSITIVITY = "touchSensitivity";
	private const string KEY_CURRENT_BALL = "currentBall";
	private const string KEY_BALL = "ball";
	private const string KEY_BALL_COUNT = "ballCount";
	private const string KEY_GAME_PLAYED = "gamePlayed";
	private const string KEY_RATE_DIALOG = "rateDialog";
	private const string KEY_GIFT_TIME = "giftTime";
	private const double GIFT_WAIT_HOURS = 6.0;

	void Awake()
	{
		instance = this;
	}

	private static bool GetBool(string key, bool defaultValue)
	{
		// Only a stored 1 reads as true, so any other stored int, such as 2, reads false.
		return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
	}

	private static void SetBool(string key, bool value)
	{
		PlayerPrefs.SetInt(key, value ? 1 : 0);
	}

	public int GetGem()
	{
		return PlayerPrefs.GetInt(KEY_GEM, 0);
	}

	public void SetGem(int value)
	{
		PlayerPrefs.SetInt(KEY_GEM, value);
	}

	public int GetScore()
	{
		return PlayerPrefs.GetInt(KEY_SCORE, 0);
	}

	public void SetScore(int value)
	{
		PlayerPrefs.SetInt(KEY_SCORE, value);
	}

	public bool IsSoundActivate()
	{
		return GetBool(KEY_SOUND, true);
	}

	public void SetSound(bool value)
	{
		SetBool(KEY_SOUND, value);
	}

	public bool IsAntiAliasing()
	{
		return GetBool(KEY_ANTI_ALIASING, true);
	}

	public void SetAntiAliasing(bool value)
	{
		SetBool(KEY_ANTI_ALIASING, value);
	}

	public bool IsBatterySaver()
	{
		return GetBool(KEY_BATTERY_SAVER, false);
	}

	public void SetBatterySaver(bool value)
	{
		SetBool(KEY_BATTERY_SAVER, value);
	}

	public float GetTouchSensitivity()
	{
		// Sensitivity is 0 until a value is first saved.
		return PlayerPrefs.GetFloat(KEY_TOUCH_SENSITIVITY, 0.0f);
	}

	public void SetTouchSensitivity(float value)
	{
		PlayerPrefs.SetFloat(KEY_TOUCH_SENSITIVITY, value);
	}

	public int GetCurrentBall()
	{
		return PlayerPrefs.GetInt(KEY_CURRENT_BALL, 0);
	}

	public void SetCurrentBall(int index)
	{
		PlayerPrefs.SetInt(KEY_CURRENT_BALL, index);
	}

	public bool IsBallUnlocked(int index)
	{
		// Ball 0 is always owned.
		return index == 0 || GetBool(KEY_BALL + index, false);
	}

	public void UnlockBall(int index)
	{
		// The key is "ball" plus the index, for example "ball5" for ball 5. This does not change
		// the owned count, which IncrementUnlockedBall raises separately.
		SetBool(KEY_BALL + index, true);
	}

	public void IncrementUnlockedBall()
	{
		PlayerPrefs.SetInt(KEY_BALL_COUNT, GetUnlocketBallCount() + 1);
	}

	/// <summary>
	/// Owned balls, counting ball 0, so it starts at 1.
	/// </summary>
	public int GetUnlocketBallCount()
	{
		return PlayerPrefs.GetInt(KEY_BALL_COUNT, 1);
	}

	public void IncrementGamePlayed()
	{
		PlayerPrefs.SetInt(KEY_GAME_PLAYED, GetTotalGamePlayed() + 1);
	}

	public int GetTotalGamePlayed()
	{
		return PlayerPrefs.GetInt(KEY_GAME_PLAYED, 0);
	}

	public bool IsShowRateDialog()
	{
		return GetBool(KEY_RATE_DIALOG, true);
	}

	public void SetRateDialog(bool value)
	{
		SetBool(KEY_RATE_DIALOG, value);
	}

	/// <summary>
	/// Ready before the first gift, then again GIFT_WAIT_HOURS after ResetGiftTime.
	/// </summary>
	public bool IsGiftReady()
	{
		if (!PlayerPrefs.HasKey(KEY_GIFT_TIME))
		{
			return true;
		}
		// The stored ticks are rebuilt into a DateTime; text that is not a number makes long.Parse
		// throw. After a reset, the gift is ready again once 6 or more hours of local time have
		// passed.
		System.DateTime giftTime = new System.DateTime(long.Parse(PlayerPrefs.GetString(KEY_GIFT_TIME)));
		return (System.DateTime.Now - giftTime).TotalHours >= GIFT_WAIT_HOURS;
	}

	public void ResetGiftTime()
	{
		// Ticks are a long, which PlayerPrefs cannot hold directly, so they are saved as a string.
		PlayerPrefs.SetString(KEY_GIFT_TIME, System.DateTime.Now.Ticks.ToString());
	}
}

// The start: builds the scene, runs the engine stand-in's host loop and reads typed commands, one a
// line, from standard input (see README).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Touch state persists between commands: touchX is the x of the last touch or drag, and release
/// ends the touch at that x. The 540 start value applies only if release comes before any touch.
/// </summary>
public static class Driver
{
	static float touchX = 540f;

	public static void Main()
	{
		Launch();
		Console.WriteLine("Ready. Commands: click Class.Method [n], touch x, drag x, release, slide v, pause, resume, wait s, show, quit");
		string line;
		// Input ends at end of stream or at a line that trims to "quit". Any exception from
		// Execute, such as a missing number, also leaves the loop, since nothing here catches it.
		while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
		{
			Execute(line);
		}
	}

	/// <summary>A fresh start of the app, keeping what was saved: the scene is built and runs one frame.</summary>
	public static void Launch()
	{
		// The order matters: Reset comes before Build, and Step comes last, so the new scene gets
		// one frame before the first command arrives.
		EngineHost.Reset();
		Scene.Build();
		EngineHost.Step();
	}

	static T Find<T>()
	{
		// First throws InvalidOperationException when FindAll yields no object of type T.
		return EngineHost.FindAll<T>().First();
	}

	static float Number(string[] words)
	{
		// The second word is parsed with the invariant culture, so "0.5" reads the same under any
		// locale. A missing word throws IndexOutOfRangeException and text that is not a number
		// throws FormatException.
		return float.Parse(words[1], CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Carries out one command. Input commands run one frame after them; pause and resume run none,
	/// as a paused app draws no frames.
	/// </summary>
	public static void Execute(string line)
	{
		// RemoveEmptyEntries keeps repeated spaces from producing empty words. A blank line yields
		// no words and does nothing.
		string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
		{
			return;
		}
		switch (words[0])
		{
			case "click":
				Click(words[1], words.Length > 2 ? words[2] : null);
				break;
			case "touch":
			case "drag":
				// Both commands store x first, so a later release reuses it. Touch begins a touch,
				// drag moves it, and y stays at 960.
				touchX = Number(words);
				Input.SimulateTouch(words[0] == "touch" ? TouchPhase.Began : TouchPhase.Moved, new Vector2(touchX, 960f));
				break;
			case "release":
				Input.SimulateTouch(TouchPhase.Ended, new Vector2(touchX, 960f));
				break;
			case "slide":
				Find<SettingMenu>().scrollBarSensitivity.value = Number(words);
				break;
			case "pause":
			case "resume":
				// Sends true for pause and false for resume, then returns before the Step at the
				// end.
				EngineHost.Broadcast("OnApplicationPause", words[0] == "pause");
				return;
			case "wait":
				// Runs the engine for that many seconds itself, so no extra frame is stepped
				// afterwards.
				EngineHost.Run(Number(words));
				return;
			case "show":
				Show();
				return;
			default:
				Console.WriteLine("Unknown command: " + line);
				return;
		}
		// Only click, touch, drag, release and slide reach this line, each followed by exactly one
		// frame.
		EngineHost.Step();
	}

	/// <summary>
	/// A button press: the public handler Class.Method, with n as its int or bool argument. Refused
	/// while the raycaster is off, as the screen then takes no clicks.
	/// </summary>
	static void Click(string handler, string argument)
	{
		if (!Find<GraphicRaycaster>().enabled)
		{
			Console.WriteLine("Refused: the buttons take no clicks now (" + handler + ")");
			return;
		}
		string[] parts = handler.Split('.');
		// The class is matched by its short type name, taking the first match; an unknown class
		// makes First throw. A name with no dot makes parts[1] throw.
		MonoBehaviour target = EngineHost.FindAll<MonoBehaviour>().First(m => m.GetType().Name == parts[0]);
		MethodInfo method = target.GetType().GetMethod(parts[1], BindingFlags.Instance | BindingFlags.Public);
		// Each bool parameter gets true unless the argument is "0", and every other parameter is
		// parsed as an int. For example, "click X.Y 0" passes false to a bool, and "click X.Y 3"
		// passes 3 to an int. With no argument, a bool gets true, since null != "0", while an int
		// parameter makes int.Parse throw.
		object[] args = method.GetParameters().Select(p => p.ParameterType == typeof(bool) ? (object)(argument != "0") : int.Parse(argument)).ToArray();
		try
		{
			method.Invoke(target, args);
		}
		catch (TargetInvocationException e)
		{
			// Reflection wraps the handler's own exception, so it is unwrapped before logging and
			// the command loop carries on.
			Debug.LogException(e.InnerException);
		}
	}

	static void Show()
	{
		MainMenu mainMenu = Find<MainMenu>();
		GameMenu gameMenu = Find<GameMenu>();
		Player player = Find<Player>();
		GameOverMenu over = Find<GameOverMenu>();
		SettingMenu setting = Find<SettingMenu>();
		// Indexed with GetPlayerStatus() + 1, so a status of -1 prints IDLE, 0 WAITING, 1 PLAYING
		// and 2 GAME_OVER.
		string[] status = { "IDLE", "WAITING", "PLAYING", "GAME_OVER" };
		Console.WriteLine("Menu gems: " + mainMenu.textGem.text + " | game score: " + gameMenu.textScore.text + " | game gems: " + gameMenu.textGem.text
			+ " | " + over.textBestScore.text);
		Console.WriteLine("Player: " + status[player.GetPlayerStatus() + 1] + " at " + player.transform.position + ", ball "
			+ player.GetComponent<MeshRenderer>().sharedMaterial.name + " | buttons " + (Find<GraphicRaycaster>().enabled ? "on" : "off"));
		// Visibility is judged from layout. Panels count as shown at anchored x 0, or below 0 for
		// the settings and game over panels. The rate dialog counts as shown above scale 0.5.
		// Score and instruction also depend on the player status.
		Dictionary<string, bool> panels = new Dictionary<string, bool>
		{
			{ "main menu", mainMenu.transformTitle.anchoredPosition.x == 0f }, { "ball shop", mainMenu.transformSelectBall.anchoredPosition.x == 0f },
			{ "rate dialog", mainMenu.transformRateDialog.localScale.x > 0.5f }, { "settings", setting.transformSetting.anchoredPosition.x < 0f },
			{ "score and gems", ((RectTransform)gameMenu.transform).anchoredPosition.x == 0f && player.GetPlayerStatus() != Player.IDLE },
			{ "instruction", gameMenu.transformIntructionParent.anchoredPosition.x == 0f && player.GetPlayerStatus() == Player.WAITING },
			{ "game over", over.transformBestScore.anchoredPosition.x < 0f }, { "second chance", over.transform2ndChance.anchoredPosition.x < 0f },
			{ "free gift", over.transformFreeGift.anchoredPosition.x < 0f }, { "earn gems " + over.textGemAds.text, over.transformGemAds.anchoredPosition.x < 0f }
		};
		Console.WriteLine("On screen: " + string.Join(", ", panels.Where(p => p.Value).Select(p => p.Key)));
		if (panels["settings"])
		{
			Func<Image, string> box = image => image.sprite == setting.spriteChecked ? "checked" : "unchecked";
			Console.WriteLine("Settings: sound " + box(setting.imageBttnSound) + ", anti-aliasing " + box(setting.imageBttnAA) + ", battery saver " + box(setting.imageBttnBS)
				+ ", sensitivity " + setting.scrollBarSensitivity.value.ToString("F2", CultureInfo.InvariantCulture)
				+ " | applied: antiAliasing " + QualitySettings.antiAliasing + ", targetFrameRate " + Application.targetFrameRate);
		}
		if (panels["ball shop"])
		{
			// Turns the shop's y rotation into one of 19 slots of 360/19 ≈ 18.95 degrees, then
			// wraps the result into 0 to 18. For example, y = 37.9 gives 2.0, so slot 2. y = 355
			// gives 18.74, which rounds to 19 and wraps to 0.
			int ball = ((int)Math.Round(mainMenu.transformBalls.rotation.eulerAngles.y / (360f / 19f)) % 19 + 19) % 19;
			Console.WriteLine("Ball shop: ball " + ball + " in front, select shows " + (mainMenu.objectOk.activeSelf ? "OK" : "300 gems"));
		}
		River river = Find<River>();
		Console.WriteLine("Scenery: camera " + Find<CameraPlayer>().transform.position + ", trail " + Find<Trail>().transform.position + ", line z "
			+ Find<LineTrack>().transform.position.z.ToString("F1", CultureInfo.InvariantCulture) + ", water z " + river.transformWater.position.z.ToString("F1", CultureInfo.InvariantCulture)
			+ ", river piece 0 z " + river.transform.GetChild(0).position.z.ToString("F1", CultureInfo.InvariantCulture));
		// Reads Player's private listPathPoint and PathPoint's private tile by name. Renaming
		// either field makes GetField return null, and show then fails at run time.
		List<PathPoint> path = (List<PathPoint>)typeof(Player).GetField("listPathPoint", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(player);
		FieldInfo tile = typeof(PathPoint).GetField("tile", BindingFlags.Instance | BindingFlags.NonPublic);
		Console.WriteLine("Platforms ahead (x, z, radius): " + string.Join(" ", path.Take(6).Select(p =>
			string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F0}, {2:F2})", p.GetPositionX(), ((Transform)tile.GetValue(p)).position.z, p.GetRadius()))));
		IEnumerable<Transform> obstacles = EngineHost.FindAll<Spike>().Select(o => o.transform).Concat(EngineHost.FindAll<Blade>().Select(o => o.transform));
		// Lists only active spikes and blades at or beyond the player's z, the nearest six first.
		Console.WriteLine("Obstacles ahead (x, z): " + string.Join(" ", obstacles.Where(o => o.gameObject.activeInHierarchy && o.position.z >= player.transform.position.z)
			.OrderBy(o => o.position.z).Take(6).Select(o => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F0})", o.position.x, o.position.z))));
	}
}

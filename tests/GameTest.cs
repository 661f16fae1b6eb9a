using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the example's scene from cleared PlayerPrefs and drives it through the example's commands.
/// A test fails when the host loop logged an exception.
/// </summary>
public abstract class GameTest : IDisposable
{
	readonly StringWriter output = new StringWriter();
	readonly TextWriter console = Console.Out;

	protected GameTest()
	{
		Console.SetOut(output);
		EngineHost.Reset();
		PlayerPrefs.DeleteAll();
		Launch();
	}

	/// <summary>A fresh start of the app, keeping what was saved.</summary>
	protected void Launch()
	{
		UnityEngine.Random.InitState(3);
		Driver.Launch();
	}

	public void Dispose()
	{
		Console.SetOut(console);
		Assert.Empty(Debug.LoggedExceptions);
	}

	protected string Printed
	{
		get { return output.ToString(); }
	}

	protected static T Find<T>()
	{
		return EngineHost.FindAll<T>().First();
	}

	protected static void Do(params string[] commands)
	{
		foreach (string command in commands)
		{
			Driver.Execute(command);
		}
	}

	protected static object Field(object target, string name)
	{
		return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
	}

	protected static List<PathPoint> Path
	{
		get { return (List<PathPoint>)Field(Find<Player>(), "listPathPoint"); }
	}

	float fingerX = 540f;

	/// <summary>
	/// Plays for the given time, dragging so that the ball lands offset from each platform's centre.
	/// Stops early at a game over.
	/// </summary>
	protected void Steer(float seconds, float offset = 0f)
	{
		Player player = Find<Player>();
		for (int i = 0; i < seconds * 60f && player.GetPlayerStatus() == Player.PLAYING; i++)
		{
			float pixels = (Path[0].GetPositionX() + offset - (float)Field(player, "new_x_pos")) / (float)Field(player, "screenToWorld");
			if (Math.Abs(pixels) > 0.5f)
			{
				fingerX += pixels;
				Do("drag " + fingerX.ToString(CultureInfo.InvariantCulture));
			}
			else
			{
				EngineHost.Step();
			}
		}
	}

	/// <summary>Steers until the ball has landed the given number of times, or the run is over.</summary>
	protected void Land(float offset, int landings = 1)
	{
		GameMenu menu = Find<GameMenu>();
		for (int i = 0; i < landings; i++)
		{
			string score = menu.textScore.text;
			while (menu.textScore.text == score && Find<Player>().GetPlayerStatus() == Player.PLAYING)
			{
				Steer(1f / 60f, offset);
			}
		}
	}

	/// <summary>Starts a run from the main menu with the first touch.</summary>
	protected void Play()
	{
		Do("click MainMenu.OnClickPlay", "touch 540");
	}
}

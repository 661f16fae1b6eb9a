// The game's scene, built in code as a Unity scene would hold it. Art is blank placeholders:
// materials, sprites and sounds carry only a name.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Scene
{
	/// <summary>
	/// A null parent leaves the object at the root of the scene.
	/// </summary>
	static GameObject New(string name, Transform parent, params Type[] types)
	{
		GameObject go = new GameObject(name, types);
		go.transform.SetParent(parent);
		return go;
	}

	static T Add<T>(string name, Transform parent = null, params Type[] types) where T : Component
	{
		return New(name, parent, types).AddComponent<T>();
	}

	static void Sounds(GameObject go, params string[] clips)
	{
		foreach (string clip in clips)
		{
			// Each clip gets its own AudioSource, added in the order listed.
			go.AddComponent<AudioSource>().clip = new AudioClip(clip, 0.2f);
		}
	}

	/// <summary>
	/// Gives each unset public UI field (RectTransform, Text, Image, GameObject, Sprite) a child object
	/// of its own, named after the field.
	/// </summary>
	static void FillUi(MonoBehaviour menu)
	{
		Type[] types = { typeof(Text), typeof(Image), typeof(RectTransform), typeof(GameObject), typeof(Sprite) };
		// Only public fields still null and of exactly these types are filled. Anything wired by
		// hand before this call stays as it was, and other types, such as the Scrollbar, are never
		// touched.
		foreach (FieldInfo f in menu.GetType().GetFields().Where(f => f.GetValue(menu) == null && types.Contains(f.FieldType)))
		{
			GameObject child = New(f.Name, menu.transform, typeof(RectTransform));
			((RectTransform)child.transform).sizeDelta = new Vector2(100f, 100f);
			if (f.FieldType == typeof(Text))
			{
				f.SetValue(menu, child.AddComponent<Text>());
			}
			else if (f.FieldType == typeof(Image))
			{
				f.SetValue(menu, child.AddComponent<Image>());
			}
			else if (f.FieldType == typeof(RectTransform))
			{
				f.SetValue(menu, child.transform);
			}
			else if (f.FieldType == typeof(GameObject))
			{
				f.SetValue(menu, child);
			}
			else if (f.FieldType == typeof(Sprite))
			{
				// A Sprite field gets a bare named sprite. Its child object is still created, even
				// though nothing references it.
				f.SetValue(menu, new Sprite { name = f.Name });
			}
		}
	}

	public static void Build()
	{
		GameData gameData = Add<GameData>("GameData");
		Ads ads = Add<Ads>("Ads");
		GameService gameService = Add<GameService>("GameService");
		ScreenCapture screenCapture = Add<ScreenCapture>("ScreenCapture");
		GraphicRaycaster raycaster = Add<GraphicRaycaster>("Canvas");
		// The four menus sit under the Canvas object that carries the GraphicRaycaster, each with
		// a RectTransform.
		MainMenu mainMenu = Add<MainMenu>("MainMenu", raycaster.transform, typeof(RectTransform));
		GameMenu gameMenu = Add<GameMenu>("GameMenu", raycaster.transform, typeof(RectTransform));
		GameOverMenu gameOverMenu = Add<GameOverMenu>("GameOverMenu", raycaster.transform, typeof(RectTransform));
		SettingMenu settingMenu = Add<SettingMenu>("SettingMenu", raycaster.transform, typeof(RectTransform));
		Sounds(mainMenu.gameObject, "button", "purchase success", "purchase fail");
		Sounds(gameOverMenu.gameObject, "button", "open box");
		Sounds(settingMenu.gameObject, "button", "setting");
		// GameMenu's single source is assigned to audioStartGame directly rather than through
		// Sounds.
		gameMenu.audioStartGame = gameMenu.gameObject.AddComponent<AudioSource>();
		gameMenu.audioStartGame.clip = new AudioClip("start game", 0.2f);

		Player player = Add<Player>("Player");
		// The height of 0.4 equals the collider radius set two lines below.
		player.transform.position = new Vector3(0f, 0.4f, 0f);
		player.gameObject.AddComponent<Rigidbody>();
		player.gameObject.AddComponent<Collider>().radius = 0.4f;
		MeshRenderer rendererPlayer = player.gameObject.AddComponent<MeshRenderer>();
		Sounds(player.gameObject, "landing", "gem", "game over", "perfect 1", "perfect 2", "perfect 3", "perfect 4", "perfect 5", "perfect 6");

		Track track = Add<Track>("Track");
		Sounds(track.gameObject, "color change");
		track.materialTile = new Material("Tile");
		track.colorTile = new[] { new Color(0.9f, 0.3f, 0.3f), new Color(0.3f, 0.8f, 0.4f), new Color(0.3f, 0.5f, 0.9f), new Color(0.9f, 0.8f, 0.2f) };
		track.objectTileStart = New("TileStart", null);
		Tile tile = Add<Tile>("PrefabTile");
		tile.type = 1;
		tile.obstacles = new GameObject[0];
		// Both tile prefabs use the same track.materialTile object as sharedMaterial.
		tile.gameObject.AddComponent<MeshRenderer>().sharedMaterial = track.materialTile;
		New("LandingPoint", tile.transform);
		tile.objectEffect1 = New("Effect1", tile.transform);
		tile.objectEffect2 = New("Effect2", tile.transform);
		tile.objectEffect3 = New("Effect3", tile.transform);
		Tile tile2 = Add<Tile>("PrefabTile2");
		tile2.gameObject.AddComponent<MeshRenderer>().sharedMaterial = track.materialTile;
		Gem gem = Add<Gem>("PrefabGem");
		gem.gameObject.tag = "Gem";
		gem.gameObject.AddComponent<MeshRenderer>();
		gem.gameObject.AddComponent<Collider>().radius = 0.3f;
		Spike spike = Add<Spike>("PrefabSpike");
		spike.gameObject.tag = "Obstacle";
		spike.rigid_body = spike.gameObject.AddComponent<Rigidbody>();
		spike.gameObject.AddComponent<Collider>().radius = 0.5f;
		Blade blade = Add<Blade>("PrefabBlade");
		blade.gameObject.tag = "Obstacle";
		blade.gameObject.AddComponent<Collider>().radius = 0.6f;
		track.prefabTile = tile.gameObject;
		track.prefabTile2 = tile2.gameObject;
		track.prefabGem = gem.gameObject;
		track.prefabSpike = spike.gameObject;
		track.prefabBlade = blade.gameObject;
		// Each of the five prefabs goes to MakePrefab only after its components, tag and children
		// are in place.
		foreach (GameObject prefab in new[] { tile.gameObject, tile2.gameObject, gem.gameObject, spike.gameObject, blade.gameObject })
		{
			EngineHost.MakePrefab(prefab);
		}

		LineTrack[] lineTracks = { Add<LineTrack>("LineTrackLeft"), Add<LineTrack>("LineTrackRight") };
		// LineTrack.Start stores this position and keeps its x and z offset from then on. These
		// lines must therefore run before the first frame, which Launch steps only after Build.
		lineTracks[0].transform.position = new Vector3(-5f, 0f, 0f);
		lineTracks[1].transform.position = new Vector3(5f, 0f, 0f);

		Balls balls = Add<Balls>("Balls");
		balls.transform.position = new Vector3(20f, 0f, 0f);
		Sounds(balls.gameObject, "open box");
		// There are 19 balls, matching the 19 slots Show reads from the shop rotation. Each has an
		// inactive Opened particle child, a Box child and its own material.
		Material[] materialPlayer = new Material[19];
		for (int i = 0; i < 19; i++)
		{
			Transform ball = New("Ball" + i, balls.transform).transform;
			New("Opened", ball, typeof(ParticleSystem)).SetActive(false);
			New("Box", ball);
			materialPlayer[i] = new Material("Ball" + i);
		}

		CameraPlayer cameraPlayer = Add<CameraPlayer>("Camera");
		// CameraPlayer.Start takes its offset from the player's position here. The offset z is -8
		// - 0 = -8, so the camera then trails the ball by 8 units along z.
		cameraPlayer.transform.position = new Vector3(0f, 6f, -8f);
		FreeGiftBox freeGiftBox = Add<FreeGiftBox>("FreeGiftBox", null, typeof(ParticleSystem));
		freeGiftBox.transform.position = new Vector3(-20f, 0f, 0f);
		freeGiftBox.transformLid = New("Lid", freeGiftBox.transform).transform;
		// FreeGiftBox.Start records this lid height of 0.5, and OpenGift lifts the lid to 1.5.
		freeGiftBox.transformLid.position = new Vector3(-20f, 0.5f, 0f);
		freeGiftBox.particle = freeGiftBox.GetComponent<ParticleSystem>();
		freeGiftBox.gameOverMenu = gameOverMenu;
		cameraPlayer.transformPlayer = player.transform;
		cameraPlayer.transformGiftBox = freeGiftBox.transform;

		River river = Add<River>("River");
		for (int i = 0; i < 8; i++)
		{
			// Eight pieces at y -5 and z 0, 5, and so on up to 35.
			New("RiverPiece" + i, river.transform).transform.position = new Vector3(0f, -5f, i * 5f);
		}
		river.transformPlayer = player.transform;
		river.transformWater = New("Water", null).transform;
		river.transformWater.position = new Vector3(0f, -6f, 16f);
		river.transformDirt = New("Dirt", null).transform;
		river.transformDirt.position = new Vector3(0f, -7.36f, 18f);
		Add<Trail>("Trail").transformPlayer = player.transform;

		ads.gameOverMenu = gameOverMenu;
		// The chained assignment gives all six components the one GameData; the next lines wire
		// the other shared objects in the same way.
		player.gameData = track.gameData = gameMenu.gameData = gameOverMenu.gameData = mainMenu.gameData = balls.gameData = gameData;
		player.ads = gameOverMenu.ads = mainMenu.ads = ads;
		player.gameMenu = track.gameMenu = gameOverMenu.gameMenu = mainMenu.gameMenu = gameMenu;
		player.gameOverMenu = gameOverMenu;
		player.track = gameOverMenu.track = track;
		track.player = gameOverMenu.player = mainMenu.player = settingMenu.player = player;
		track.transformPlayer = player.transform;
		track.lineTracks = gameOverMenu.lineTracks = lineTracks;
		foreach (LineTrack line in lineTracks)
		{
			line.transformPlayer = player.transform;
		}
		gameOverMenu.gameService = mainMenu.gameService = gameService;
		gameOverMenu.screenCapture = screenCapture;
		// Both fields, cameraPlayer and cameraPLayer, get the same camera.
		gameOverMenu.cameraPlayer = gameOverMenu.cameraPLayer = cameraPlayer;
		gameOverMenu.raycaster = mainMenu.raycaster = settingMenu.raycaster = raycaster;
		gameOverMenu.mainMenu = settingMenu.mainMenu = mainMenu;
		gameOverMenu.freeGiftBox = freeGiftBox;
		gameOverMenu.river = river;
		mainMenu.settingMenu = settingMenu;
		mainMenu.transformBalls = balls.transform;
		mainMenu.transformCamera = cameraPlayer.transform;
		mainMenu.rendererPlayer = rendererPlayer;
		mainMenu.materialPlayer = materialPlayer;
		mainMenu.balls = balls;
		// Created explicitly because Scrollbar is not among the types FillUi handles.
		settingMenu.scrollBarSensitivity = New("ScrollbarSensitivity", settingMenu.transform, typeof(RectTransform)).AddComponent<Scrollbar>();
		// FillUi runs after all hand wiring, so only the fields still left null get placeholders.
		foreach (MonoBehaviour menu in new MonoBehaviour[] { mainMenu, gameMenu, gameOverMenu, settingMenu })
		{
			FillUi(menu);
		}
		// These children go in after FillUi, since FillUi is what gives transform2ndChance and
		// imageBttnContinueGem their objects; before it they are null.
		New("ImageGem", gameOverMenu.transform2ndChance, typeof(RectTransform));
		New("ImageFreeGem", gameOverMenu.transform2ndChance, typeof(RectTransform));
		New("Gem", gameOverMenu.imageBttnContinueGem.transform, typeof(RectTransform));
		New("Price", gameOverMenu.imageBttnContinueGem.transform, typeof(RectTransform));
	}
}

// Builds each scene in code as its scene file would: objects, names, tags, layers, components, and
// fields set as the inspector sets them. Host.build calls Build with the scene asked for.
using UnityEngine;

/// <summary>
/// The scene builder that Host.Open calls through Host.build. Each scene is built from scratch
/// after the old objects have been cleared.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// The Stickers scene and UnlockSticker.stickers share this one array, so both use the same
	/// names.
	/// </summary>
	public static readonly string[] StickerNames = { "Ball", "Hoop", "Star", "Whistle" };
	/// <summary>
	/// ClickArea is put on this layer, and ShootBall.kickMask is 1 &lt;&lt; 8 = 256.
	/// Physics.Raycast only hits objects whose layer bit is set in the mask.
	/// </summary>
	public const int KickLayer = 8;

	/// <summary>
	/// A name not listed builds nothing, which leaves Host.Open with an empty scene.
	/// </summary>
	public static void Build(string scene)
	{
		switch (scene)
		{
			case "Menu": Menu(); break;
			case "GameLevel": GameLevel(); break;
			case "Game": Game(); break;
			case "Stickers": Stickers(); break;
		}
	}

	// Opens the scene and steps its first frame, which wakes and starts its scripts.
	public static void Open(string scene)
	{
		Host.Open(scene);
		Host.Step();
	}

	/// <summary>
	/// The constructor adds the object to Host.objects. Setting active to false here calls no
	/// component, because none has been added yet.
	/// </summary>
	static GameObject Make(string name, Transform parent = null, bool active = true)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.active = active;
		return go;
	}

	static void Menu()
	{
		Make("LaunchData").AddComponent<LogLaunchData>();
		SetLabel setLabel = Make("Label").AddComponent<SetLabel>();
		setLabel.gameObject.AddComponent<UILabel>();

		GameObject level1 = LevelButton("Level 1", setLabel);
		// Level 1 names itself as its last level and is marked as one that cannot be disabled.
		// Level 2 names Level 1.
		level1.GetComponent<LevelButtonControl>().lastLevel = level1;
		level1.GetComponent<LevelButtonControl>().canBeDisabled = false;
		LevelButton("Level 2", setLabel).GetComponent<LevelButtonControl>().lastLevel = level1;

		GameObject sound = Make("Sound");
		sound.AddComponent<UISprite>();
		MuteIcon icon = sound.AddComponent<MuteIcon>();
		icon.muteControl = sound.AddComponent<SoundMute>();
		sound.AddComponent<UIButton>().onClick += icon.ToogleMute;
	}

	static GameObject LevelButton(string name, SetLabel setLabel)
	{
		GameObject go = Make(name);
		UIButton button = go.AddComponent<UIButton>();
		go.AddComponent<UISprite>().spriteName = "lvl_icon_bw";
		go.AddComponent<LevelButtonControl>();
		for (int i = 1; i <= 3; i++)
		{
			Make("Star " + i, go.transform).AddComponent<UISprite>();
		}
		// The handlers run in the order they are added: SetKey, then the label's ChangeText, then
		// LoadLevel. The key is therefore set before the label changes and before a scene is asked
		// for.
		button.onClick += go.AddComponent<SetLevelName>().SetKey;
		button.onClick += setLabel.ChangeText;
		button.onClick += go.AddComponent<LoadLevelByName>().LoadLevel;
		return go;
	}

	static void GameLevel()
	{
		// The MainCamera tag lets Camera.main find it. Its z of -10 is where ScreenPointToRay
		// starts each ray.
		GameObject camera = Make("Main Camera");
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0, 0, -10);
		camera.AddComponent<Camera>();

		GameObject clickArea = Make("ClickArea");
		clickArea.layer = KickLayer;
		// Raycast treats this scale as a box of ±10 in x and ±5 in y around the origin.
		clickArea.transform.localScale = new Vector3(20, 10, 1);

		// The ball becomes a prefab: it is taken out of Host.objects and never stepped. Its
		// components are still added and are copied by Instantiate.
		GameObject ball = Host.Prefab(Make("Ball"));
		ball.AddComponent<Rigidbody>().isKinematic = true;
		ShootBall shootBall = ball.AddComponent<ShootBall>();
		shootBall.kickMask = 1 << KickLayer;
		shootBall.kick = new AudioClip { name = "kick" };
		BallCreator creator = Make("BallCreator").AddComponent<BallCreator>();
		creator.ball = ball;
		// The clone lands at (0, -4, 0) with copies of the prefab's fields. Only this first clone
		// is given ballCreator.
		Object.Instantiate(ball, new Vector3(0, -4, 0), Quaternion.identity).GetComponent<ShootBall>().ballCreator = creator;

		LoadLevelByName loader = Make("Continue").AddComponent<LoadLevelByName>();
		loader.gameObject.AddComponent<UIButton>().onClick += loader.LoadLevel;

		TargetSpawner spawner = Make("TargetSpawner").AddComponent<TargetSpawner>();
		// Level 1 has 2 targets per row and Level 2 has 3, each level in two rows.
		spawner.levels = new[] { Level("Level 1", 2), Level("Level 2", 3) };
		spawner.spawnPoint = Make("SpawnPoint").transform;
		spawner.spawnPoint.position = new Vector3(0, 3, 0);
		// The popup starts at y 600. Its tween's end position is left at zero.
		spawner.popUp = Make("PopUp").AddComponent<TweenPosition>();
		spawner.popUp.transform.position = new Vector3(0, 600, 0);
		spawner.randomPoints = Make("Points").AddComponent<RandomPoints>();
		spawner.randomPoints.pointsLabel = spawner.randomPoints.gameObject.AddComponent<UILabel>();
		spawner.clickArea = clickArea;
		spawner.win = new AudioClip { name = "win" };
		spawner.winParticle = Host.Prefab(Make("WinParticle"));
		spawner.winParticlePos = Make("WinParticlePos").transform;
		spawner.LoadLevel = loader;
	}

	// Two rows, each a prefab whose children are the targets.
	static LevelDesc Level(string name, int targets)
	{
		LevelDesc level = new LevelDesc { name = name, targets = new GameObject[2] };
		for (int r = 0; r < 2; r++)
		{
			GameObject row = Make(name + " Row " + (r + 1));
			for (int t = 0; t < targets; t++)
			{
				Make("Target", row.transform).transform.position = new Vector3(t * 2, 0, 0);
			}
			// Prefab also takes the row's targets out of Host.objects, so none counts as on screen
			// until the row is instantiated.
			level.targets[r] = Host.Prefab(row);
		}
		return level;
	}

	static void Game()
	{
		GameObject global = Make("Global");
		global.tag = "Global";
		global.AddComponent<Global_FT>();
		// Builds twelve objects, SoundSource1 to SoundSource12, each with its own AudioSource.
		for (int i = 1; i <= 12; i++)
		{
			Make("SoundSource" + i).AddComponent<AudioSource>();
		}
		GameObject bgm = Make("BGM");
		bgm.AddComponent<AudioSource>();
		bgm.AddComponent<BGM_FT>();
		// Score_Number1 up to Score_Number10000 are the names Program.Digits reads.
		foreach (int n in new[] { 1, 10, 100, 1000, 10000 })
		{
			Animated("Score_Number" + n);
		}

		GameManager_FT manager = Make("GameManager").AddComponent<GameManager_FT>();
		manager.combo_image = Make("Combo");
		manager.combo_Count = Animated("ComboCount");
		manager.combo_Number1 = Animated("ComboScore_Number1");
		manager.combo_Number10 = Animated("ComboScore_Number10");
		manager.combo_Number100 = Animated("ComboScore_Number100");
		manager.combo_plus = Make("ComboPlus");
		manager.bg = Make("BG");
		manager.bg_super1 = Make("BG_Super1");
		manager.bg_super2 = Make("BG_Super2");
		manager.bg_super3 = Make("BG_Super3");
		manager.bg_super4 = Make("BG_Super4");
		// The three bars and their gauges start hidden. The gauges start at scale 10 by 10 in x
		// and y.
		manager.timebar_wide = Make("TimeBar_Wide", null, false);
		manager.timebar_widegauge = Make("TimeBar_WideGauge", null, false);
		manager.timebar_slow = Make("TimeBar_Slow", null, false);
		manager.timebar_slowgauge = Make("TimeBar_SlowGauge", null, false);
		manager.timebar_super = Make("TimeBar_Super", null, false);
		manager.timebar_supergauge = Make("TimeBar_SuperGauge", null, false);
		foreach (GameObject gauge in new[] { manager.timebar_widegauge, manager.timebar_slowgauge, manager.timebar_supergauge })
		{
			gauge.transform.localScale = new Vector3(10, 10, 1);
		}
		manager.score = Make("Score").AddComponent<UILabel>();
		manager.accuracy = Make("Accuracy").AddComponent<UILabel>();
		manager.retry = Make("Retry").AddComponent<tk2dUIItem>();
		manager.winpopUp = Make("WinPopUp", null, false);
		manager.time = 20;

		Make("Pause").transform.position = new Vector3(-430, 0, -40);
		Make("UI_Start");
		Make("Rim Left").tag = "Rim";
		Make("Rim Right").tag = "Rim";
		Make("UnlockSticker").AddComponent<UnlockSticker>().stickers = StickerNames;
	}

	static GameObject Animated(string name)
	{
		GameObject go = Make(name);
		go.AddComponent<tk2dSpriteAnimator>();
		return go;
	}

	// Each sticker has its unlocked picture as first child, hidden.
	static void Stickers()
	{
		foreach (string name in StickerNames)
		{
			// Every sticker object is named Sticker. Only its hidden child carries the sticker's
			// own name.
			GameObject sticker = Make("Sticker");
			sticker.AddComponent<Sticker>();
			Make(name, sticker.transform, false);
		}
	}
}

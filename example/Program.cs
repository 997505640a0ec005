// Plays Unity's part for one run: opens the scenes, steps frames through the stand-in engine and
// gives the taps and clicks a player would. It prints what the scripts log and, after each step,
// what a player would see and what the step changed in PlayerPrefs.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Drives one run in a fixed order of scenes, each step printed as it is done and each result read
/// back from the scene's objects.
/// </summary>
public static class Program
{
	/// <summary>
	/// Values of PlayerPrefs already printed. Do compares Host.prefs against it so that each step
	/// prints only keys that are new or changed. It starts empty, so a key's first appearance is
	/// always printed.
	/// </summary>
	static Dictionary<string, object> _prefs = new Dictionary<string, object>();

	public static void Main()
	{
		// Must be set before any scene opens, because Host.Open calls build to create the scene's
		// objects; without it every scene would open empty.
		Host.build = Scenes.Build;

		Title("Menu");
		Do("open the menu", () => Scenes.Open("Menu"));
		ShowMenu();
		Do("tap the sound button", () => Click("Sound"));
		See("sound icon " + Sprite("Sound") + ", volume " + AudioListener.volume);
		Do("tap the sound button again", () => Click("Sound"));
		See("sound icon " + Sprite("Sound") + ", volume " + AudioListener.volume);
		// Host.scene names the scene asked for last, so it can change on a click before any frame
		// runs. The old objects are only cleared, and the new scene built, at the end of the next
		// Host.Step.
		Do("click Level 2", () => Click("Level 2"));
		See("label '" + Label("Label") + "', scene: " + Host.scene);
		Do("click Level 1", () => Click("Level 1"));
		See("label '" + Label("Label") + "', scene: " + Host.scene);
		// Each frame is 0.02 s, so this is about 75 frames. Any scene load asked for happens at
		// the end of the first of them, and the later frames run the new scene's scripts.
		Do("wait 1.5 s", () => Host.Run(1.5f));
		See("scene: " + Host.scene);

		Title("GameLevel");
		PlayLevel();
		// The click only asks for a scene. The run of about 80 frames gives it time to load and
		// start before the scene name is read.
		Do("click continue", () => { Click("Continue"); Host.Run(1.6f); });
		See("scene: " + Host.scene);
		PlayLevel();
		Do("click continue", () => { Click("Continue"); Host.Run(1.6f); });
		See("scene: " + Host.scene);
		ShowMenu();

		Title("Game");
		Game();

		Title("Stickers");
		Do("open the stickers", () => Scenes.Open("Stickers"));
		// Select gives null for objects without a Sticker, and Where drops those.
		foreach (Sticker sticker in Host.objects.Select(o => o.GetComponent<Sticker>()).Where(s => s != null))
		{
			// Child 0 is the picture Scenes.Stickers made hidden. Its active flag shows whether
			// anything turned it on after the build.
			See(sticker.name + (sticker.IsLocked() ? " locked" : " unlocked") + ", picture shown: " + sticker.transform.GetChild(0).gameObject.active);
		}

		Title("Tracker");
		AchievementManager.TrackerEvent told = name => See("told: " + name);
		Tracker kicks = new Tracker("kicks", 0, (ScopeTag)1, default(AchievementManager.TrackerType), Tracker.CounterType.COUNTER);
		Tracker best = new Tracker("best", 10, (ScopeTag)2, default(AchievementManager.TrackerType), Tracker.CounterType.SET);
		kicks.SubscribeToTrackerUpdates(told);
		best.SubscribeToTrackerUpdates(told);
		See("scopes: kicks " + (int)kicks.Scope + ", best " + (int)best.Scope);
		Do("kicks counts 2, then 3", () => { kicks.UpdateTracker(2); kicks.UpdateTracker(3); });
		See("kicks reached 5: " + kicks.CheckCondition(5) + ", reached 6: " + kicks.CheckCondition(6));
		Do("best is set to 40", () => best.UpdateTracker(40));
		See("best reached 40: " + best.CheckCondition(40) + ", reached 50: " + best.CheckCondition(50));
		Do("reset both", () => { kicks.ResetTracker(); best.ResetTracker(); });
		See("kicks reached 1: " + kicks.CheckCondition(1) + ", best reached 10: " + best.CheckCondition(10) + ", reached 11: " + best.CheckCondition(11));
	}

	/// <summary>
	/// Steps one frame so a freshly loaded level wakes and starts. It then repeats kick, wait and
	/// hit until GameObject.Find no longer returns ClickArea, meaning it has been deactivated or
	/// killed.
	/// </summary>
	static void PlayLevel()
	{
		Host.Step();
		See("level " + PlayerPrefs.GetString("Level") + ", targets on screen: " + Count("Target"));
		while (GameObject.Find("ClickArea") != null)
		{
			// The waiting ball is taken before the tap, so the line after the tap reports on that
			// same ball. First throws if no ball is kinematic.
			Rigidbody ball = Balls().First(b => b.isKinematic);
			// Camera.main sits at z -10 and maps screen x,y straight to world x,y. The point (3,
			// 2) therefore falls inside ClickArea's box, which spans x -10..10 and y -5..5 about
			// the origin.
			Do("tap the kick area at (3, 2)", () => Host.Tap(3, 2));
			See("ball kicked: kinematic " + ball.isKinematic + ", force " + ball.force + ", sound " + Singleton<AudioManager>.Instance.GetComponent<AudioSource>().clip.name);
			Do("wait 0.2 s", () => Host.Run(0.2f));
			See("balls: " + Balls().Count() + ", one waiting at " + Balls().First(b => b.isKinematic).transform.position);
			// Destroy only queues the kill. The 0.1 s run lets a Step remove the target and lets
			// the scripts see the smaller count.
			Do("a target is hit", () => { Object.Destroy(GameObject.Find("Target")); Host.Run(0.1f); });
			See("targets on screen: " + Count("Target"));
		}
		See("won: popup at " + GameObject.Find("PopUp").transform.position + ", points " + Label("Points"));
	}

	static void Game()
	{
		Do("open the game", () => Scenes.Open("Game"));
		GameManager_FT manager = Object.FindObjectOfType<GameManager_FT>();
		// Format "0.0" prints the clock to one decimal, e.g. 19.98 prints as 20.0.
		See("clock " + Global_FT.time_game.ToString("0.0") + " s");
		Do("a combo of 3", () => manager.DispCombo(3));
		See("score digits " + Digits("Score_Number", 10000) + ", combo digits " + Digits("ComboScore_Number", 100) + ", combo count " + Clip("ComboCount"));
		Do("wait 0.2 s", () => Host.Run(0.2f));
		See("combo scale " + manager.combo_image.transform.localScale);
		Do("wait 1.2 s", () => Host.Run(1.2f));
		See("combo scale " + manager.combo_image.transform.localScale);
		Do("play a clip on a free channel, twice", () => { Global_FT.PlayClip("swish", -1); Global_FT.PlayClip("swish", -1); });
		See("playing: " + string.Join(", ", Host.objects.Where(o => o.GetComponent<AudioSource>() != null && o.GetComponent<AudioSource>().isPlaying).Select(o => o.name)));

		// The flag and duration are set directly and then frames run, so the manager's Update sees
		// wide time already on.
		Do("wide time for 2 s, 1 s later", () => { Global_FT.time_wide = 2; Global_FT.bWideState = true; Host.Run(1); });
		See("wide bar shown: " + manager.timebar_wide.active + ", gauge " + manager.timebar_widegauge.transform.localScale);
		Do("1.1 s later", () => Host.Run(1.1f));
		See("wide bar shown: " + manager.timebar_wide.active + ", gauge " + manager.timebar_widegauge.transform.localScale);
		Do("slow time for 2 s, 1 s later", () => { Global_FT.time_slow = 2; Global_FT.bSlowState = true; Host.Run(1); });
		See("slow bar shown: " + manager.timebar_slow.active + ", gauge " + manager.timebar_slowgauge.transform.localScale + ", music playing: " + GameObject.Find("BGM").GetComponent<AudioSource>().isPlaying);
		Do("1.1 s later", () => Host.Run(1.1f));
		See("slow bar shown: " + manager.timebar_slow.active + ", gauge " + manager.timebar_slowgauge.transform.localScale + ", music playing: " + GameObject.Find("BGM").GetComponent<AudioSource>().isPlaying);
		Do("super time for 2 s, 1 s later", () => { Global_FT.time_super = 2; Global_FT.bSuperState = true; Host.Run(1); });
		See("super bar shown: " + manager.timebar_super.active + ", gauge " + manager.timebar_supergauge.transform.localScale + ", backgrounds on: " + Backgrounds(manager));
		Do("0.1 s later", () => Host.Run(0.1f));
		See("backgrounds on: " + Backgrounds(manager));
		Do("1 s later", () => Host.Run(1f));
		See("super bar shown: " + manager.timebar_super.active + ", gauge " + manager.timebar_supergauge.transform.localScale + ", backgrounds on: " + Backgrounds(manager));

		Do("pause, then 1 s", () => { manager.OnBtn_Game_Pause(); Host.Run(1); });
		See("time scale " + Time.timeScale + ", pause panel at " + GameObject.Find("Pause").transform.position + ", clock " + Global_FT.time_game.ToString("0.0") + " s");
		Do("back", () => manager.OnBtn_Pause_Back());
		See("time scale " + Time.timeScale + ", pause panel at " + GameObject.Find("Pause").transform.position);
		Do("help", () => manager.OnBtn_Pause_Help());
		Do("4 throws, 3 hits", () => { Global_FT.ThrownBalls = 4; Global_FT.HitBalls = 3; });
		// time_game is read when the step runs, so the run lasts 0.1 s beyond whatever the clock
		// holds then.
		Do("let the clock run out", () => Host.Run(Global_FT.time_game + 0.1f));
		See("clock " + Global_FT.time_game + " s, time scale " + Time.timeScale + ", accuracy " + manager.accuracy.text + ", score " + manager.score.text + ", win popup shown: " + manager.winpopUp.active);
		Do("click retry", () => { manager.retry.Click(); Host.Step(); });
		See("clock " + Global_FT.time_game.ToString("0.0") + " s, time scale " + Time.timeScale);
	}

	/// <summary>
	/// For each level button, prints its sprite, its enabled flag and the sprite of each of its
	/// children Star 1..3. GetComponentsInChildren also returns the button's own UISprite, so the
	/// stars are picked out by name. First throws if a star is missing.
	/// </summary>
	static void ShowMenu()
	{
		foreach (string level in new[] { "Level 1", "Level 2" })
		{
			GameObject button = GameObject.Find(level);
			See(level + ": " + Sprite(level) + ", enabled " + button.GetComponent<UIButton>().isEnabled + ", stars "
				+ string.Join(" ", Enumerable.Range(1, 3).Select(i => button.GetComponentsInChildren<UISprite>().First(s => s.name == "Star " + i).spriteName)));
		}
		See("sound icon " + Sprite("Sound") + ", volume " + AudioListener.volume + ", label '" + Label("Label") + "'");
	}

	static void Title(string scene)
	{
		Console.WriteLine();
		Console.WriteLine("== " + scene);
	}

	// Runs the step, then prints what it changed in PlayerPrefs.
	static void Do(string step, Action action)
	{
		Console.WriteLine("> " + step);
		action();
		// ToList takes the changed entries before _prefs is written in the loop. Equals compares
		// the boxed values by value, so setting Muted to 1 twice prints only once. Keys removed
		// from Host.prefs are never reported.
		foreach (KeyValuePair<string, object> pref in Host.prefs.Where(p => !_prefs.ContainsKey(p.Key) || !_prefs[p.Key].Equals(p.Value)).ToList())
		{
			See("PlayerPrefs " + pref.Key + " = " + pref.Value);
			_prefs[pref.Key] = pref.Value;
		}
	}

	static void See(string what)
	{
		Console.WriteLine("  " + what);
	}

	static void Click(string button)
	{
		GameObject.Find(button).GetComponent<UIButton>().Click();
	}

	static string Sprite(string name) { return GameObject.Find(name).GetComponent<UISprite>().spriteName; }
	static string Label(string name) { return GameObject.Find(name).GetComponent<UILabel>().text; }
	static string Clip(string name) { return GameObject.Find(name).GetComponent<tk2dSpriteAnimator>().clip; }
	/// <summary>
	/// Counts inactive objects too. Prefabs are left out because Host.Prefab takes them out of
	/// Host.objects.
	/// </summary>
	static int Count(string name) { return Host.objects.Count(o => o.name == name); }
	/// <summary>
	/// Every Rigidbody in the scene, active or not, prefabs excluded.
	/// </summary>
	static IEnumerable<Rigidbody> Balls() { return Host.objects.Select(o => o.GetComponent<Rigidbody>()).Where(b => b != null); }

	/// <summary>
	/// Reads one clip per digit object from the highest place down. For highest 10000, n takes
	/// 10000, 1000, 100, 10 and 1, and integer division then gives 0, which ends the loop. The five
	/// clip names are joined most significant first.
	/// </summary>
	static string Digits(string prefix, int highest)
	{
		string digits = "";
		for (int n = highest; n >= 1; n /= 10)
		{
			digits += Clip(prefix + n);
		}
		return digits;
	}

	static string Backgrounds(GameManager_FT manager)
	{
		GameObject[] all = { manager.bg, manager.bg_super1, manager.bg_super2, manager.bg_super3, manager.bg_super4 };
		// Lists by name only the backgrounds whose own active flag is set.
		return string.Join(" ", all.Where(b => b.active).Select(b => b.name));
	}
}

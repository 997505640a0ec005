/*
 * Runs the game's scenes and components end to end without drawing anything, checking what players
 * would see: menu buttons, level loading, muting, kicking balls, rows of targets, the timed
 * basketball round, power-ups, combos, pausing, sound channels, stickers and achievement trackers.
 * Each test opens a scene through Scenes.Open or builds objects by hand, moves time with Host.Step
 * and Host.Run, then reads back game objects, PlayerPrefs and Host state. The helpers at the end
 * find objects by name, so each test relies on the names its scene gives them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The stand-in engine keeps static state: one test at a time, each from a clean state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
	/// <summary>
	/// xUnit makes a new instance for each test, so this reset runs before every test and no prefs,
	/// objects or scene carry over.
	/// </summary>
	public JobTests()
	{
		Host.Reset();
		// Scenes.Build is what Host uses to fill a scene when it is opened by name.
		Host.build = Scenes.Build;
	}

	[Fact]
	public void LaunchReportsInstalledOnlyTheFirstTime()
	{
		string first = Logged(() => Scenes.Open("Menu"));
		Assert.Contains("game_run installed", first);
		Assert.Contains("game_run launched 1", first);

		// The menu is opened a second time in the same session, so only the launch count rises,
		// from 1 to 2.
		string second = Logged(() => Scenes.Open("Menu"));
		Assert.DoesNotContain("installed", second);
		Assert.Contains("game_run launched 2", second);
	}

	[Fact]
	public void LevelButtonIsEnabledOnceThePreviousLevelIsWonAndShowsItsStars()
	{
		Scenes.Open("Menu");
		Assert.False(Button("Level 2").isEnabled);
		Assert.Equal("lvl_icon_bw", Sprite("Level 2"));

		// Winning level 1 is what enables level 2. The two stars stored for level 2 should light
		// the first two of its three star sprites.
		PlayerPrefs.SetInt("Level 1", 3);
		PlayerPrefs.SetInt("Level 2", 2);
		Scenes.Open("Menu");
		Assert.True(Button("Level 2").isEnabled);
		Assert.Equal("lvl_icon", Sprite("Level 2"));
		Assert.Equal(new[] { "star_small", "star_small", "star_small_bw" },
			new[] { 1, 2, 3 }.Select(i => Button("Level 2").GetComponentsInChildren<UISprite>().First(s => s.name == "Star " + i).spriteName));
	}

	[Fact]
	public void ChosenLevelIsStoredAndLoadsOnceTheDelayHasPassed()
	{
		Scenes.Open("Menu");
		Button("Level 1").Click();
		Assert.Equal("Level 1", PlayerPrefs.GetString("Level"));
		// The load waits on a delay: the scene is still the menu after 1.4 s and has switched by
		// 1.6 s.
		Host.Run(1.4f);
		Assert.Equal("Menu", Host.scene);
		Host.Run(0.2f);
		Assert.Equal("GameLevel", Host.scene);

		Scenes.Open("Menu");
		// With a delay of zero, the click loads the level at once, with no Host.Run needed.
		GameObject.Find("Level 1").GetComponent<LoadLevelByName>().loadAfter = 0;
		Button("Level 1").Click();
		Assert.Equal("GameLevel", Host.scene);
	}

	[Fact]
	public void MuteButtonTogglesAndTheStateHoldsInANewScene()
	{
		Scenes.Open("Menu");
		Button("Sound").Click();
		Assert.Equal(0, AudioListener.volume);
		Assert.Equal("sound_muted_icon", Sprite("Sound"));
		Assert.Equal("sound_muted_icon", Button("Sound").normalSprite);

		// The volume is restored by hand, so the new scene can only read the muted state from what
		// was stored, not from the listener.
		AudioListener.volume = 1;
		Scenes.Open("Menu");
		Assert.Equal(0, AudioListener.volume);
		Assert.Equal("sound_muted_icon", Sprite("Sound"));

		Button("Sound").Click();
		Assert.Equal(1, AudioListener.volume);
		Assert.Equal("sound_icon", Button("Sound").normalSprite);
	}

	[Fact]
	public void LoadingLabelShowsItsTextOnTheObjectsOwnLabel()
	{
		UILabel other = new GameObject("Other").AddComponent<UILabel>();
		SetLabel setLabel = new GameObject("Label").AddComponent<SetLabel>();
		setLabel.gameObject.AddComponent<UILabel>();
		setLabel.label = other;
		// One step lets the new components start before ChangeText is called. The text then lands
		// on the object's own UILabel, and the label field set above is left untouched.
		Host.Step();
		setLabel.ChangeText();
		Assert.Equal("LOADING...", setLabel.GetComponent<UILabel>().text);
		Assert.Null(other.text);
	}

	[Fact]
	public void TapOnTheKickAreaKicksTheBallAndANewOneFollows()
	{
		Scenes.Open("GameLevel");
		Rigidbody ball = WaitingBall();
		// A tap at (30, 30) lies outside the kick area, so the ball stays kinematic and waiting.
		Host.Tap(30, 30);
		Assert.True(ball.isKinematic);

		Host.Tap(3, 2);
		// (3, 6, 0) is the tap point (3, 2) less the ball's start at (0, -4), the place asserted
		// for the next ball. Scaled to length 5, it is about (2.236, 4.472, 0).
		Vector3 kick = new Vector3(3, 6, 0).normalized * 5;
		Assert.False(ball.isKinematic);
		Assert.Equal(kick, ball.force);
		AudioSource sound = Singleton<AudioManager>.Instance.GetComponent<AudioSource>();
		Assert.Equal("kick", sound.clip.name);
		Assert.True(sound.isPlaying);

		// A second tap on the ball already in flight adds no new force.
		Host.Tap(3, 2);
		Assert.Equal(kick, ball.force);
		Host.Run(0.1f);
		Rigidbody next = WaitingBall();
		Assert.Equal(new Vector3(0, -4, 0), next.transform.position);
		Host.Tap(-3, 2);
		Assert.False(next.isKinematic);

		// The kicked ball is still there 7.8 s after the kick and is gone by 8.0 s. The overloaded
		// == treats a destroyed object as null.
		Host.Run(7.7f);
		Assert.False(ball == null);
		Host.Run(0.2f);
		Assert.True(ball == null);
	}

	[Fact]
	public void RowsFollowOneAnotherUntilTheLevelIsWonOnce()
	{
		// An unknown level name plays as level 1: winning stores three stars for "Level 1" and
		// moves the stored level on to "Level 2".
		PlayerPrefs.SetString("Level", "Unknown");
		Scenes.Open("GameLevel");
		Assert.Equal(2, Count("Target"));
		// The first row has two targets. When it is cleared, a second row of two follows, and
		// clearing that row wins.
		Hit();
		Assert.Equal(1, Count("Target"));
		Hit();
		Assert.Equal(2, Count("Target"));
		Hit();
		Hit();
		Host.Run(0.5f);
		Assert.Equal(1, Count("WinParticle"));
		Assert.Equal(3, PlayerPrefs.GetInt("Level 1"));
		Assert.Equal("Level 2", PlayerPrefs.GetString("Level"));
		Assert.Null(GameObject.Find("ClickArea"));
		Assert.Equal(Vector3.zero, GameObject.Find("PopUp").transform.position);
		string points = GameObject.Find("Points").GetComponent<UILabel>().text;
		Assert.EndsWith(":0", points);
		// The points label reads "n:0", with n between 1 and 98.
		Assert.InRange(int.Parse(points.Split(':')[0]), 1, 98);

		Scenes.Open("GameLevel");
		// Level 2 takes six hits to win, and its Continue button leads back to the menu.
		for (int i = 0; i < 6; i++)
		{
			Hit();
		}
		Assert.Equal(3, PlayerPrefs.GetInt("Level 2"));
		Assert.Equal("Menu", GameObject.Find("Continue").GetComponent<LoadLevelByName>().baseLevel);
	}

	[Fact]
	public void RoundRunsDownThenShowsAccuracyScorePopupAndUnlocksASticker()
	{
		Scenes.Open("Game");
		GameManager_FT manager = Object.FindObjectOfType<GameManager_FT>();
		Assert.Equal(1, PlayerPrefs.GetInt("GameModesPlayedThisSession"));
		Assert.Equal(1, PlayerPrefs.GetInt("GameModesPlayedTotal"));
		Assert.Equal(1, PlayerPrefs.GetInt("GameModePlayedTotal2dBasketball"));
		Host.Run(1);
		// The round clock starts at 20 s, so after 1 s it reads just under 19.
		Assert.InRange(Global_FT.time_game, 18.9f, 19f);

		Global_FT.ThrownBalls = 4;
		Global_FT.HitBalls = 3;
		Global_FT.GameScore = 1200;
		// Running past the clock's end freezes time. Then 3 hits out of 4 throws show as 75%, and
		// exactly one sticker key is written.
		Host.Run(20);
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(0, Global_FT.time_game);
		Assert.Equal("75%", manager.accuracy.text);
		Assert.Equal("1200", manager.score.text);
		Assert.True(manager.winpopUp.active);
		Assert.Single(Host.prefs.Keys, k => k.StartsWith("Sticker"));

		manager.retry.Click();
		Assert.Equal(20, Global_FT.time_game);
		Assert.Equal(1, Time.timeScale);
		// Retry resets the clock to 20 s and the shot counts to zero, so the next round ends with
		// 0%.
		Host.Run(21);
		Assert.Equal("0%", manager.accuracy.text);
	}

	/// <summary>
	/// Counts as told once Rim Left receives the OnBecomeNormal message, which is sent when the
	/// super power-up ends.
	/// </summary>
	class RimProbe : MonoBehaviour
	{
		public bool told;
		void OnBecomeNormal() { told = true; }
	}

	[Fact]
	public void PowerUpsShowTheirGaugeThenEndHiddenAndReset()
	{
		Scenes.Open("Game");
		GameManager_FT m = Object.FindObjectOfType<GameManager_FT>();
		RimProbe rim = GameObject.Find("Rim Left").AddComponent<RimProbe>();
		Global_FT.time_wide = Global_FT.time_slow = Global_FT.time_super = 5;
		Global_FT.bWideState = Global_FT.bSlowState = Global_FT.bSuperState = true;
		Host.Run(1);
		foreach (GameObject gauge in new[] { m.timebar_widegauge, m.timebar_slowgauge, m.timebar_supergauge })
		{
			Assert.True(gauge.active);
			// Each gauge width follows the seconds left: 5 s set, less 1 s run, gives a width of
			// about 4 at a height of 10.
			Assert.InRange(gauge.transform.localScale.x, 3.9f, 4.1f);
			Assert.Equal(10, gauge.transform.localScale.y);
		}

		GameObject[] supers = { m.bg_super1, m.bg_super2, m.bg_super3, m.bg_super4 };
		HashSet<GameObject> shown = new HashSet<GameObject>();
		// While super is on, the plain background stays hidden and exactly one of the four super
		// backgrounds shows at each step. Over 30 steps, all four appear.
		for (int i = 0; i < 30; i++)
		{
			Host.Step();
			Assert.False(m.bg.active);
			Assert.Single(supers, b => b.active);
			shown.Add(supers.First(b => b.active));
		}
		Assert.Equal(4, shown.Count);

		Host.Run(4);
		foreach (GameObject bar in new[] { m.timebar_wide, m.timebar_widegauge, m.timebar_slow, m.timebar_slowgauge, m.timebar_super, m.timebar_supergauge })
		{
			Assert.False(bar.active);
		}
		// When the power-ups end, the super gauge goes back to full size, the backgrounds return
		// and the music plays again.
		Assert.Equal(new Vector3(10, 10, 1), m.timebar_supergauge.transform.localScale);
		Assert.All(supers.Append(m.bg), b => Assert.True(b.active));
		Assert.True(rim.told);
		Assert.True(GameObject.Find("BGM").GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void ComboAddsPointsShowsTheDigitsThenShrinksAway()
	{
		Scenes.Open("Game");
		GameManager_FT m = Object.FindObjectOfType<GameManager_FT>();
		m.DispCombo(3);
		Assert.Equal(800, Global_FT.GameScore);
		// A combo of 3 adds 800 points. The score shows five digits with leading zeros; the combo
		// bonus shows three.
		Assert.Equal("00800", string.Concat(new[] { 10000, 1000, 100, 10, 1 }.Select(n => Clip("Score_Number" + n))));
		Assert.Equal("300", string.Concat(new[] { 100, 10, 1 }.Select(n => Clip("ComboScore_Number" + n))));
		Host.Run(0.2f);
		// The combo sign stays at full size after 0.2 s and has shrunk to nothing 1 s later.
		Assert.Equal(new Vector3(10, 10, 1), m.combo_plus.transform.localScale);
		Host.Run(1);
		Assert.Equal(Vector3.zero, m.combo_plus.transform.localScale);
	}

	[Fact]
	public void PauseFreezesTimeAndTheButtonsAskForTheirScenes()
	{
		Scenes.Open("Game");
		GameManager_FT m = Object.FindObjectOfType<GameManager_FT>();
		m.OnBtn_Game_Pause();
		// While paused, Host.Run leaves the round clock where it was.
		float clock = Global_FT.time_game;
		Host.Run(1);
		Assert.Equal(clock, Global_FT.time_game);
		Assert.Equal(new Vector3(0, 0, -40), GameObject.Find("Pause").transform.position);
		m.OnBtn_Pause_Back();
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(new Vector3(-430, 0, -40), GameObject.Find("Pause").transform.position);

		m.OnBtn_Pause_Restart();
		Assert.Equal("Game", Host.scene);
		m.OnBtn_Pause_Quit();
		Assert.Equal("_mainmenu", Host.scene);
		m.OnBtn_PlayOther();
		Assert.Equal("gameArcade", Host.scene);
	}

	[Fact]
	public void GlobalStaysSingleAndPlaysClipsOnTheirChannels()
	{
		Scenes.Open("Game");
		GameObject first = GameObject.Find("Global");
		Scenes.Open("Game");
		// A second copy of the Global object would be removed on the new scene, so the first
		// object stays the only one tagged Global.
		Assert.Same(first, Assert.Single(GameObject.FindGameObjectsWithTag("Global")));

		// Channel -1 takes the next free source: the first six plays fill sources 1 to 6 in order.
		// The seventh lands on source 7 and loads its clip from FX/.
		for (int i = 1; i <= 6; i++)
		{
			Global_FT.PlayClip("swish", -1);
			Assert.True(Source(i).isPlaying);
			Assert.False(Source(i + 1).isPlaying);
		}
		Global_FT.PlayClip("swish", -1);
		Assert.Equal("FX/swish", Source(7).clip.name);
		Assert.True(Source(7).isPlaying);
		// Channels from 8 to 12 are given directly and play on exactly the source named.
		for (int c = 8; c <= 12; c++)
		{
			Global_FT.PlayClip("hit", c);
			Assert.True(Source(c).isPlaying);
		}
		Global_FT.StopClip(10);
		Assert.False(Source(10).isPlaying);

		Global_FT.SetGameDone(3, true);
		Assert.True(Global_FT.bGameDone[3]);
	}

	[Fact]
	public void StickerUnlockPicksALockedOneAndUnlockedOnesShow()
	{
		// With these three unlocked, the only locked name left in Scenes.StickerNames is taken to
		// be Whistle, so the random choice has one outcome.
		foreach (string name in new[] { "Ball", "Hoop", "Star" })
		{
			PlayerPrefs.SetInt("Sticker" + name, 1);
		}
		UnlockSticker unlock = new GameObject("UnlockSticker").AddComponent<UnlockSticker>();
		unlock.stickers = Scenes.StickerNames;
		unlock.UnlockRandomSticker();
		Assert.Equal(1, PlayerPrefs.GetInt("StickerWhistle"));
		Dictionary<string, object> before = new Dictionary<string, object>(Host.prefs);
		// With every sticker unlocked, a further unlock call leaves all prefs exactly as they
		// were.
		unlock.UnlockRandomSticker();
		Assert.Equal(before, Host.prefs);

		PlayerPrefs.SetInt("StickerStar", 0);
		Scenes.Open("Stickers");
		Sticker[] stickers = Host.objects.Select(o => o.GetComponent<Sticker>()).Where(s => s != null).ToArray();
		Sticker whistle = stickers.First(s => s.name == "Whistle"), star = stickers.First(s => s.name == "Star");
		Assert.False(whistle.IsLocked());
		Assert.True(whistle.transform.GetChild(0).gameObject.active);
		Assert.True(star.IsLocked());
		Assert.False(star.transform.GetChild(0).gameObject.active);
	}

	[Fact]
	public void TrackerCountsOrSetsTellsItsSubscribersAndResetsToItsInitialValue()
	{
		List<string> told = new List<string>();
		AchievementManager.TrackerEvent listen = told.Add;
		Tracker kicks = new Tracker("kicks", 1, (ScopeTag)3, default(AchievementManager.TrackerType), Tracker.CounterType.COUNTER);
		Tracker best = new Tracker("best", 10, (ScopeTag)3, default(AchievementManager.TrackerType), Tracker.CounterType.SET);
		Assert.Equal((ScopeTag)3, kicks.Scope);
		kicks.SubscribeToTrackerUpdates(listen);
		best.SubscribeToTrackerUpdates(listen);
		kicks.UpdateTracker(2);
		kicks.UpdateTracker(3);
		best.UpdateTracker(40);
		best.UpdateTracker(30);
		// The counter adds each update to its start: 1 + 2 + 3 = 6. The condition holds at 6 and
		// fails at 7.
		Assert.True(kicks.CheckCondition(6));
		Assert.False(kicks.CheckCondition(7));
		// The SET tracker keeps the last value given, 30 and not the larger 40.
		Assert.True(best.CheckCondition(30));
		Assert.False(best.CheckCondition(31));
		Assert.Equal(new[] { "kicks", "kicks", "best", "best" }, told);

		// Resetting sets the counter back to its initial 1.
		kicks.ResetTracker();
		Assert.True(kicks.CheckCondition(1));
		Assert.False(kicks.CheckCondition(2));

		kicks.UnsubscribeFromTrackerUpdates(listen);
		best.UnsubscribeFromTrackerUpdates(listen);
		// After unsubscribing, the updates still change the values, but the listener is told
		// nothing more, so four calls stay recorded.
		kicks.UpdateTracker(1);
		best.UpdateTracker(50);
		Assert.True(kicks.CheckCondition(2));
		Assert.True(best.CheckCondition(50));
		Assert.Equal(4, told.Count);
	}

	// A target of the row on screen is hit, standing in for what the engine's physics reports.
	static void Hit()
	{
		// The first remaining target is the one removed.
		Object.Destroy(GameObject.Find("Target"));
		// Two steps let both the removal and the game's response to it run before the caller
		// counts targets.
		Host.Step();
		Host.Step();
	}

	/// <summary>
	/// Returns everything written to the console while the action runs.
	/// </summary>
	static string Logged(Action action)
	{
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try
		{
			action();
		}
		finally
		{
			// The console is put back even if the action throws.
			Console.SetOut(console);
		}
		return log.ToString();
	}

	static UIButton Button(string name) { return GameObject.Find(name).GetComponent<UIButton>(); }
	static string Sprite(string name) { return GameObject.Find(name).GetComponent<UISprite>().spriteName; }
	static string Clip(string name) { return GameObject.Find(name).GetComponent<tk2dSpriteAnimator>().clip; }
	static AudioSource Source(int channel) { return GameObject.Find("SoundSource" + channel).GetComponent<AudioSource>(); }
	static int Count(string name) { return Host.objects.Count(o => o.name == name); }
	/// <summary>
	/// The waiting ball is the first rigidbody still kinematic. A kicked ball is not kinematic, so
	/// it is skipped.
	/// </summary>
	static Rigidbody WaitingBall() { return Host.objects.Select(o => o.GetComponent<Rigidbody>()).First(b => b != null && b.isKinematic); }
}

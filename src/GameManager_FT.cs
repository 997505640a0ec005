/*
 * Runs one timed round of the 2D basketball mode. Start sends analytics hits, bumps play counters,
 * fills the shared clock from the inspector value and calls RestartGame; Update then counts the
 * round down and ends it. Score, ball counts, timers and power-up flags all live in static fields
 * of Global_FT, which this class reads, counts down and resets. Update also runs the wide, slow
 * and super power-up timers, each driving its own gauge bar, while DispCombo adds combo points and
 * redraws digit sprites. The OnBtn_ methods pause, resume or change scene by moving UI roots and
 * setting Time.timeScale.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class GameManager_FT : MonoBehaviour 
{
	public enum GameState
	{
		Start	=	0,
		Playing =	1,
		GameOver=	2,
		Restart	=	3,
		Pause	=	4
	}
	
	/// <summary>
	/// RestartGame, called from Start, sets this to Playing, so the initial Start value lasts only
	/// until this object's Start runs.
	/// </summary>
	public GameState gameState = GameState.Start;
		
	/// <summary>
	/// Combo pop-up widgets. Start shrinks each to zero scale so they stay hidden until DispCombo
	/// grows them.
	/// </summary>
	public GameObject		 combo_image;
	public GameObject		 combo_Count;
	public GameObject		 combo_Number1;
	public GameObject		 combo_Number10;
	public GameObject		 combo_Number100;
	public GameObject		 combo_plus;

	/// <summary>
	/// Normal background plus four alternates; while the super state is active, Update shows one
	/// alternate at a time.
	/// </summary>
	public GameObject		 bg;
	public GameObject		 bg_super1;
	public GameObject		 bg_super2;
	public GameObject		 bg_super3;
	public GameObject		 bg_super4;

	/// <summary>
	/// Each power-up has a bar and a gauge; the gauge's x scale tracks the seconds left, with 10
	/// meaning full width.
	/// </summary>
	public GameObject		 timebar_wide;
	public GameObject		 timebar_widegauge;
	public GameObject		 timebar_slow;
	public GameObject		 timebar_slowgauge;
	public GameObject		 timebar_super;
	public GameObject		 timebar_supergauge;

	public UILabel score;
	public UILabel accuracy;

	public tk2dUIItem retry;

	/// <summary>
	/// Round length in seconds, copied into Global_FT.time_game and time_game_max by Start.
	/// </summary>
	public float time;
    public GameObject winpopUp;

    private bool alreadyInvokedSticker;

    void OnEnable()
    {
        // Subscribing here and removing the handler in OnDisable keeps the retry item from calling
        // RestartGame on a disabled manager and avoids a second handler when the component is
        // re-enabled.
        retry.OnClick += RestartGame;
    }

    void OnDisable()
    {
        retry.OnClick -= RestartGame;
    }

	// Use this for initialization
	void Start () 
	{
        // start game mode hit
        GoogleAnalytics.Client.CreateHit(GoogleAnalyticsHitType.EVENT);
        GoogleAnalytics.Client.SetEventCategory("level");
        GoogleAnalytics.Client.SetEventAction("entered");
        GoogleAnalytics.Client.Send();

        // start game mode session hit
        PlayerPrefs.SetInt("GameModesPlayedThisSession", PlayerPrefs.GetInt("GameModesPlayedThisSession", 0) + 1);
        GoogleAnalytics.Client.CreateHit(GoogleAnalyticsHitType.EVENT);
        GoogleAnalytics.Client.SetEventCategory("level_session");
        GoogleAnalytics.Client.SetEventAction("started");
        // The label is the counter value just stored, so the first mode played gives label 1.
        GoogleAnalytics.Client.SetEventLabel(PlayerPrefs.GetInt("GameModesPlayedThisSession").ToString());
        GoogleAnalytics.Client.Send();

        // start game mode total hit
        PlayerPrefs.SetInt("GameModesPlayedTotal", PlayerPrefs.GetInt("GameModesPlayedTotal", 0) + 1);
        GoogleAnalytics.Client.CreateHit(GoogleAnalyticsHitType.EVENT);
        GoogleAnalytics.Client.SetEventCategory("level_total");
        GoogleAnalytics.Client.SetEventAction("started");
        GoogleAnalytics.Client.SetEventLabel(PlayerPrefs.GetInt("GameModesPlayedTotal").ToString());
        GoogleAnalytics.Client.Send();

        // start game mode by type hit
        PlayerPrefs.SetInt("GameModePlayedTotal2dBasketball", PlayerPrefs.GetInt("GameModePlayedTotal2dBasketball", 0) + 1);
        GoogleAnalytics.Client.CreateHit(GoogleAnalyticsHitType.EVENT);
        GoogleAnalytics.Client.SetEventCategory("mode_total");
        GoogleAnalytics.Client.SetEventAction("started-2dBasketball");
        GoogleAnalytics.Client.SetEventLabel(PlayerPrefs.GetInt("GameModePlayedTotal2dBasketball").ToString());
        GoogleAnalytics.Client.Send();


		// Both current and maximum time get the inspector value; RestartGame copies the maximum
		// back into the current time, so every restart reuses this length.
		Global_FT.time_game = Global_FT.time_game_max = time;
		
		RestartGame();

		// RestartGame does not touch the power-up flags, so they are cleared here; a retry during
		// a round leaves an active power-up running.
		Global_FT.bSlowState	=	false;
		Global_FT.bWideState	=	false;
		Global_FT.bSuperState	=	false;
		
		// For Pause
		Time.timeScale	=	1.0f;
		
		//	UI NumberImageReset
		iTween.ScaleTo(combo_image,iTween.Hash("x",0f,"y",0f,"z",0f,"time",.1f,"delay",0f,"easetype","linear"));
		// Each combo widget shrinks to zero over 0.1 s so nothing shows before the first combo.
		iTween.ScaleTo(combo_Count,iTween.Hash("x",0f,"y",0f,"z",0f,"time",.1f,"delay",0f,"easetype","linear"));
		iTween.ScaleTo(combo_Number1,iTween.Hash("x",0f,"y",0f,"z",0f,"time",.1f,"delay",0f,"easetype","linear"));
		iTween.ScaleTo(combo_Number10,iTween.Hash("x",0f,"y",0f,"z",0f,"time",.1f,"delay",0f,"easetype","linear"));
		iTween.ScaleTo(combo_Number100,iTween.Hash("x",0f,"y",0f,"z",0f,"time",.1f,"delay",0f,"easetype","linear"));
		iTween.ScaleTo(combo_plus,iTween.Hash("x",0f,"y",0f,"z",0f,"time",.1f,"delay",0f,"easetype","linear"));
	}
	
	/// <summary>
	/// Starts a new round without reloading the scene by resetting score, ball counts, bomb count
	/// and clock; it is also the retry item's click handler.
	/// </summary>
	public void RestartGame()
	{
		// Gravity is set to -180 on y, ten times a base of 18, and applies to all physics in the
		// running game, not just this object.
		Physics.gravity = new Vector3(0, -18 *10, 0);
		Global_FT.GameScore	= 0;
		Global_FT.ThrownBalls = 0;
		Global_FT.HitBalls = 0;
		Global_FT.time_game = Global_FT.time_game_max;
		
		Global_FT.boom_count = 0;
		
		gameState = GameState.Playing;
		// Undoes the freeze left by a game over or a pause, which set timeScale to 0.
		Time.timeScale					=	1.0f;
	}
	
	// Update is called once per frame
	void Update () 
	{
		{
		// Counts down in scaled time, so a pause or game over (timeScale 0) freezes the clock.
		Global_FT.time_game -= Time.deltaTime;
		if(Global_FT.time_game < 0)
			{
				Global_FT.time_game = 0;
				gameState = GameState.GameOver;
				// With timeScale 0, Time.deltaTime is also 0, so time_game stays at exactly 0 and
				// this block runs only on the frame the clock first drops below zero, until
				// RestartGame starts a new round.
				Time.timeScale	=	0.0f;

                // count records
                if (Global_FT.ThrownBalls != 0)
                {
                    // Both counts are floats, so the ratio keeps its fraction: 7 hits of 10 throws
                    // gives 0.7 * 100 = 70 and the label 70%. The int cast truncates, so 2 of 3
                    // shows 66%.
                    accuracy.text = (int)(Global_FT.HitBalls / Global_FT.ThrownBalls * 100.0f) + "%";
                }
                else
                {
                    accuracy.text = "0%";
                }

                score.text = Global_FT.GameScore.ToString();

                // end game mode total hit
                GoogleAnalytics.Client.CreateHit(GoogleAnalyticsHitType.EVENT);
                GoogleAnalytics.Client.SetEventCategory("level");
                GoogleAnalytics.Client.SetEventAction("ws_showed_2dBasketball");
                GoogleAnalytics.Client.Send();

                winpopUp.SetActive(true);
                
                // unlock new random sticker here
                var unlockSticker = FindObjectOfType<UnlockSticker>();
                // The sticker unlock is optional; with no UnlockSticker in the scene the round
                // still ends normally.
                if(unlockSticker != null)
                {
                    Debug.Log("invoke unlock random sticker");
                    unlockSticker.UnlockRandomSticker();
                }
			}
			
		}
		
		//----------
		//	Wide Time
		//----------
		if(Global_FT.bWideState == true)
		{
			// Runs only while bWideState is set; time_wide counts down in scaled seconds.
			Global_FT.time_wide -= Time.deltaTime;
			if(Global_FT.time_wide < 0)
			{
				// Parking the timer at -1 and clearing the flag makes the expiry steps happen
				// exactly once.
				Global_FT.time_wide = -1;
				Global_FT.bWideState = false;
				
				GameObject[] rimObjects;
				rimObjects = GameObject.FindGameObjectsWithTag("Rim");
				for(int i = 0;i < rimObjects.Length;i++)
				{
					// DontRequireReceiver lets rim objects without an OnBecomeNormal handler be
					// passed over without an error.
					rimObjects[i].SendMessage("OnBecomeNormal", SendMessageOptions.DontRequireReceiver);
				}
				
				timebar_wide.active = false;
				timebar_widegauge.active = false;
				timebar_widegauge.transform.localScale = new Vector3(10, 10, 1);
			}
			else
			{
				// Shows the bar on the first live frame; the check avoids re-activating it every
				// frame.
				if(timebar_wide.active == false)
				{
					timebar_wide.active	=	true;
					timebar_widegauge.active = true;
				}
				
				// The x scale equals the seconds left (time_wide / 10 * 10), so 4.5 s gives 4.5
				// and a 10 s timer starts at full width.
				timebar_widegauge.transform.localScale = new Vector3(Global_FT.time_wide/10.0f*10, 10, 1);
			}
		}
		
		
		//----------
		//	Slow Time
		//----------
		if(Global_FT.bSlowState == true)
		{
			Global_FT.time_slow -= Time.deltaTime;
			if(Global_FT.time_slow < 0)
			{
				Global_FT.time_slow = -1;
				Global_FT.bSlowState = false;
				// Expiry stops and restarts the music, which needs a scene object named BGM
				// carrying a BGM_FT component.
				GameObject.Find("BGM").GetComponent<BGM_FT>().Stop_BGM();
				GameObject.Find("BGM").GetComponent<BGM_FT>().Start_BGM();
				
				timebar_slow.active = false;
				timebar_slowgauge.active = false;
				timebar_slowgauge.transform.localScale = new Vector3(10, 10, 1);
			}
			else
			{
				if(timebar_slow.active == false)
				{
					timebar_slow.active	=	true;
					timebar_slowgauge.active = true;
				}
				
				timebar_slowgauge.transform.localScale = new Vector3(Global_FT.time_slow/10.0f*10, 10, 1);
			}
		}
		
		//----------
		//	Super Time
		//----------
		if(Global_FT.bSuperState == true)
		{
			//background change
			Global_FT.time_superbg -= Time.deltaTime;
			// The backdrop steps every 0.1 s: the index goes 0, 1, 2, 3 and wraps to 0, and each
			// step hides all five backgrounds before showing one alternate.
			if(Global_FT.time_superbg < 0)
			{
				Global_FT.time_superbg = 0.1f;
				Global_FT.index_superbg++;
				if(Global_FT.index_superbg > 3)
				{
					Global_FT.index_superbg = 0;
				}

				bg.active			= false;
				bg_super1.active	= false;
				bg_super2.active	= false;
				bg_super3.active	= false;
				bg_super4.active	= false;

				if(Global_FT.index_superbg == 0)
				{
					bg_super1.active	= true;
				}
				else if(Global_FT.index_superbg == 1)
				{
					bg_super2.active	= true;
				}
				else if(Global_FT.index_superbg == 2)
				{
					bg_super3.active	= true;
				}
				else if(Global_FT.index_superbg == 3)
				{
					bg_super4.active	= true;
				}
			}
			//timebar change
			Global_FT.time_super -= Time.deltaTime;
			if(Global_FT.time_super < 0)
			{
				Global_FT.time_super = -1;
				Global_FT.bSuperState = false;
				
				// On expiry all five background objects are switched back on, the normal one
				// included.
				bg.active			= true;
				bg_super1.active	= true;
				bg_super2.active	= true;
				bg_super3.active	= true;
				bg_super4.active	= true;
				
				timebar_super.active = false;
				timebar_supergauge.active = false;
				timebar_supergauge.transform.localScale = new Vector3(10, 10, 1);
			}
			else
			{
				if(timebar_super.active == false)
				{
					timebar_super.active	=	true;
					timebar_supergauge.active = true;
				}
				
				// Same scaling as the wide gauge: seconds left become the x scale.
				timebar_supergauge.transform.localScale = new Vector3(Global_FT.time_super/10.0f*10, 10, 1);
			}
		}
	}
	
	/// <summary>
	/// Takes the combo length and adds (combo_count - 1) * 400 to the score, so a 3 combo adds 800
	/// and a 1 combo adds nothing; it then redraws five score digits and pops the combo widgets.
	/// </summary>
	public void DispCombo( int combo_count)
	{
		Global_FT.GameScore += (combo_count - 1) * 400;
		// Digits come from division and modulo: 12850 gives 0, 5, 8, 2, 1 from ones to
		// ten-thousands. Only five digits are shown, and Clamp turns a negative remainder into 0.
		int score_01 = Mathf.Clamp(Global_FT.GameScore%10, 0, 9);
		int score_10 = Mathf.Clamp(Global_FT.GameScore/10%10, 0, 9);
		int score_100 = Mathf.Clamp(Global_FT.GameScore/100%10, 0, 9);
		int score_1000 = Mathf.Clamp(Global_FT.GameScore/1000%10, 0, 9);
		int score_10000 = Mathf.Clamp(Global_FT.GameScore/10000%10, 0, 9);
		
		// Each digit object is looked up by name on every call and its animator plays the clip
		// named after the digit, so clips named 0 through 9 must exist.
		GameObject.Find("Score_Number1").GetComponent<tk2dSpriteAnimator>().Play(score_01.ToString());
		GameObject.Find("Score_Number10").GetComponent<tk2dSpriteAnimator>().Play(score_10.ToString());
		GameObject.Find("Score_Number100").GetComponent<tk2dSpriteAnimator>().Play(score_100.ToString());
		GameObject.Find("Score_Number1000").GetComponent<tk2dSpriteAnimator>().Play(score_1000.ToString());
		GameObject.Find("Score_Number10000").GetComponent<tk2dSpriteAnimator>().Play(score_10000.ToString());
		
		//combo
		iTween.ScaleTo(combo_image,iTween.Hash("x",10f,"y",10f,"z",1f,"time",.1f,"delay",0f,"easetype","linear"));
		// Two tweens per widget: grow to 10 over 0.1 s, then shrink to 0 after a 1 s delay, so the
		// pop holds for about a second.
		iTween.ScaleTo(combo_image,iTween.Hash("x",0f,"y",0f,"z",0f,"time",.1f,"delay",1f,"easetype","linear"));
		// Plays the clip named after the combo count itself, so a clip must exist for each count
		// that can occur.
		combo_Count.GetComponent<tk2dSpriteAnimator>().Play(combo_count.ToString());
		iTween.ScaleTo(combo_Count,iTween.Hash("x",10f,"y",10f,"z",1f,"time",.1f,"delay",0f,"easetype","linear"));
		iTween.ScaleTo(combo_Count,iTween.Hash("x",0f,"y",0f,"z",0f,"time",.1f,"delay",1f,"easetype","linear"));
		
		//combo_Score
		score_01 = Mathf.Clamp(combo_count*100%10, 0, 9);
		// The combo bonus shown is combo_count * 100 split into three digits: a 3 combo shows 3,
		// 0, 0 for 300, while a 10 combo (1000) shows 0, 0, 0.
		score_10 = Mathf.Clamp(combo_count*100/10%10, 0, 9);
		score_100 = Mathf.Clamp(combo_count*100/100%10, 0, 9);
		
		GameObject.Find("ComboScore_Number1").GetComponent<tk2dSpriteAnimator>().Play(score_01.ToString());
		GameObject.Find("ComboScore_Number10").GetComponent<tk2dSpriteAnimator>().Play(score_10.ToString());
		GameObject.Find("ComboScore_Number100").GetComponent<tk2dSpriteAnimator>().Play(score_100.ToString());
		
		iTween.ScaleTo(combo_Number1,iTween.Hash("x",10f,"y",10f,"z",1f,"time",.1f,"delay",0f,"easetype","linear"));
		iTween.ScaleTo(combo_Number1,iTween.Hash("x",0f,"y",0f,"z",0f,"time",.1f,"delay",1f,"easetype","linear"));
		
		iTween.ScaleTo(combo_Number10,iTween.Hash("x",10f,"y",10f,"z",1f,"time",.1f,"delay",0f,"easetype","linear"));
		iTween.ScaleTo(combo_Number10,iTween.Hash("x",0f,"y",0f,"z",0f,"time",.1f,"delay",1f,"easetype","linear"));

		iTween.ScaleTo(combo_Number100,iTween.Hash("x",10f,"y",10f,"z",1f,"time",.1f,"delay",0f,"easetype","linear"));
		iTween.ScaleTo(combo_Number100,iTween.Hash("x",0f,"y",0f,"z",0f,"time",.1f,"delay",1f,"easetype","linear"));

		//combo_plus
		iTween.ScaleTo(combo_plus,iTween.Hash("x",10f,"y",10f,"z",1f,"time",.1f,"delay",0f,"easetype","linear"));
		iTween.ScaleTo(combo_plus,iTween.Hash("x",0f,"y",0f,"z",0f,"time",.1f,"delay",1f,"easetype","linear"));
	}
	
	public void OnBtn_Start_GameStart()
	{
		Debug.Log("OnBtn_Start_GameStart");
		
		// Moves the start panel to the origin and switches to Playing.
		GameObject.Find("UI_Start").transform.position = new Vector3(0, 0, 0);
		gameState = GameState.Playing;
	}
	
	/// <summary>
	/// Waits the given number of seconds and then ends; nothing runs after the wait.
	/// </summary>
	public System.Collections.IEnumerator waitforsec_start(float delay)
	{
		yield return new WaitForSeconds(delay);
	}
	
	public void OnBtn_Game_Pause()
	{
		Debug.Log("OnBtn_Game_Pause");
		// The pause panel moves to the origin at z -40, and timeScale 0 stops every clock in
		// Update, since they all use Time.deltaTime.
		GameObject.Find("Pause").transform.position = new Vector3(0, 0, -40);
		gameState = GameState.Pause;
		Time.timeScale	= 0;
	}
	

	public void OnBtn_PlayOther()
	{
		SceneManager.LoadScene("gameArcade");
	}
	
	
	public void OnBtn_Pause_Restart()
	{
		Debug.Log("OnBtn_Pause_Restart");
		// Reloads the Game scene, which runs Start again with its analytics hits, instead of
		// calling RestartGame.
		SceneManager.LoadScene("Game");
	}
	
	public void OnBtn_Pause_Quit()
	{
		Debug.Log("OnBtn_Pause_Quit");
		// Loads the main menu with the older asynchronous level call; the current scene stays
		// until that load completes.
		Application.LoadLevelAsync("_mainmenu");
	}
	
	public void OnBtn_Pause_Back()
	{
		Debug.Log("OnBtn_Pause_Back");
		gameState = GameState.Playing;
		Time.timeScale	= 1.0f;
		// Reverses OnBtn_Game_Pause: Playing state, timeScale 1, and the panel moved to x -430.
		GameObject.Find("Pause").transform.position = new Vector3(-430.0f, 0, -40);
	}
	
	public void OnBtn_Pause_BGM()
	{
		Debug.Log("OnBtn_Pause_BGM");
	}
	
	public void OnBtn_Pause_Help()
	{
		Debug.Log("OnBtn_Pause_Help");
	}
	
	public void OnBtn_Pause_Sound()
	{
		Debug.Log("OnBtn_Pause_Sound");
	}
}

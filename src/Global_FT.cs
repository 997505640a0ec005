/*
 * Holds game-wide state in static fields, so scripts in every scene share score, ball counts,
 * timers, power-up flags and volumes without needing a reference. The tagged Global object is kept
 * across scene loads, and any later copy removes itself in Start. PlayClip finds twelve named
 * AudioSource objects when first needed and plays effect clips from Resources, either on the first
 * idle source of a pool or on a fixed channel; StopClip silences one channel.
 */
using UnityEngine;

public class Global_FT : MonoBehaviour 
{
	public static GameObject	soundManager;

	public static bool bSoundOn					=	true;
	public static int	GameLevel				=	1;
	public static int	GameScore				=	0;
	public static int	GameScore_AtScene	=	0;
	
	/// <summary>
	/// Floats, so dividing them keeps the fraction for the accuracy percentage.
	/// </summary>
	public static float	ThrownBalls				=	0;
	public static float	HitBalls				=	0;
	
	//Game clear
	public static bool[] bGameDone;
	
	public static AudioSource	audiosource1;
	public static AudioSource	audiosource2;
	public static AudioSource	audiosource3;
	public static AudioSource	audiosource4;
	public static AudioSource	audiosource5;
	public static AudioSource	audiosource6;
	public static AudioSource	audiosource7;
	public static AudioSource	audiosource8;
	public static AudioSource	audiosource9;
	public static AudioSource	audiosource10;
	public static AudioSource	audiosource11;
	public static AudioSource	audiosource12;
	public static AudioClip	clip;
	
	//BGM parameter
	public static float	BGM_Volume	=	1.0f;
	public static float	FX_Volume	=	1.0f;
	
	public static int BoardCount_Wide			=	0;
	public static int BoardCount_Super			=	0;
	public static int BoardCount_Slow			=	0;
	public static int BoardCount_Time			=	0;

	/// <summary>
	/// time_game counts down to 0; time_game_max is the length restored on restart.
	/// </summary>
	public static float time_game_max			=	0;
	public static float time_game				=	0;
	
	public static float boom_count				=	0;
	
	/// <summary>
	/// Power-up timers hold seconds left, with -1 marking an expired one; time_superbg is the gap
	/// until the next backdrop swap and index_superbg the backdrop shown, 0 to 3.
	/// </summary>
	public static float time_slow				=	0;
	public static float time_wide				=	0;
	public static float time_super				=	0;
	public static float time_superbg			=	0;
	public static int index_superbg				=	0;
	
	public static bool bSlowState				=	false;
	public static bool bSuperState				=	false;
	public static bool bWideState				=	false;
	
	/// <summary>
	/// Keeps this object across scene loads, so later scenes already contain a Global object.
	/// </summary>
	void Awake() 	{ DontDestroyOnLoad(this); }
	
	// Use this for initialization
	void Start () 
	{
		GameObject[] gos;
		gos = GameObject.FindGameObjectsWithTag("Global");
		
		//destroying the game object that already exists
		if( gos.Length > 1 )
		{
			// When a scene with its own Global object loads, two tagged objects exist; the
			// newcomer's Start sees more than one and destroys itself, leaving the kept object and
			// its bGameDone untouched.
			DestroyImmediate(gameObject);
			return;
		}
		
		// Twenty completion flags, all false. SetGameDone accepts only indexes 0 to 19 and needs
		// this Start to have run first.
		bGameDone = new bool[20];
		for(int n = 0; n < 20; n++)
		{
			bGameDone[n] = false;
		}
	}
	
	public static void SetGameDone(int index, bool bDone)
	{
		bGameDone[index]	= bDone;
	}
	
	public static void PlayClip(string clipName, int channelIdx)
	{	
		// Each source is found by object name only while its field is null, so the lookup runs on
		// first use or after the object holding that source has been destroyed.
		if(audiosource1 == null)
			audiosource1	= GameObject.Find("SoundSource1").GetComponent<AudioSource>();
		if(audiosource2 == null)	
			audiosource2	= GameObject.Find("SoundSource2").GetComponent<AudioSource>();
		if(audiosource3 == null)	
			audiosource3	= GameObject.Find("SoundSource3").GetComponent<AudioSource>();
		if(audiosource4== null)		
			audiosource4	= GameObject.Find("SoundSource4").GetComponent<AudioSource>();
		if(audiosource5 == null)	
			audiosource5	= GameObject.Find("SoundSource5").GetComponent<AudioSource>();
		if(audiosource6 == null)	
			audiosource6	= GameObject.Find("SoundSource6").GetComponent<AudioSource>();
		if(audiosource7 == null)	
			audiosource7	= GameObject.Find("SoundSource7").GetComponent<AudioSource>();
		
		if(audiosource8 == null)	
			audiosource8	= GameObject.Find("SoundSource8").GetComponent<AudioSource>();
		if(audiosource9 == null)	
			audiosource9	= GameObject.Find("SoundSource9").GetComponent<AudioSource>();
		if(audiosource10 == null)	
			audiosource10	= GameObject.Find("SoundSource10").GetComponent<AudioSource>();
		if(audiosource11 == null)	
			audiosource11	= GameObject.Find("SoundSource11").GetComponent<AudioSource>();
		if(audiosource12 == null)	
			audiosource12	= GameObject.Find("SoundSource12").GetComponent<AudioSource>();
		
		
		// Loads the clip from an FX path under Resources on every call; an unknown name gives a
		// null clip.
		clip = Resources.Load("FX/" + clipName) as AudioClip;
		
		// Channel -1 uses the first idle source from 1 to 6; if all six are playing, source 7 is
		// restarted with the new clip. With FX_Volume 0.5, pool sounds play at 0.35.
		if(channelIdx == -1)
		{
			if(!audiosource1.isPlaying)
			{
				audiosource1.volume = 0.7f*Global_FT.FX_Volume;
				audiosource1.clip = clip;
				audiosource1.Play();
			}
			else if(!audiosource2.isPlaying)
			{
				audiosource2.volume = 0.7f*Global_FT.FX_Volume;
				audiosource2.clip = clip;
				audiosource2.Play();
			}
			else if(!audiosource3.isPlaying)
			{
				audiosource3.volume = 0.7f*Global_FT.FX_Volume;
				audiosource3.clip = clip;
				audiosource3.Play();
			}
			else if(!audiosource4.isPlaying)
			{
				audiosource4.volume = 0.7f*Global_FT.FX_Volume;
				audiosource4.clip = clip;
				audiosource4.Play();
			}
			else if(!audiosource5.isPlaying)
			{
				audiosource5.volume = 0.7f*Global_FT.FX_Volume;
				audiosource5.clip = clip;
				audiosource5.Play();
			}
			else if(!audiosource6.isPlaying)
			{
				audiosource6.volume = 0.7f*Global_FT.FX_Volume;
				audiosource6.clip = clip;
				audiosource6.Play();
			}
			else
			{
				audiosource7.volume = 0.7f*Global_FT.FX_Volume;
				audiosource7.clip = clip;
				audiosource7.Play();
			}
		}
		else if(channelIdx == 8)
		{
			// Fixed channels 8 to 12 restart their source whether or not it is playing; 9 to 11
			// play at full FX volume and 12 at half. Any other channel value plays nothing.
			audiosource8.volume = 0.7f*Global_FT.FX_Volume;
			audiosource8.clip = clip;
			audiosource8.Play();
		}
		else if(channelIdx == 9)
		{
			audiosource9.volume = 1*Global_FT.FX_Volume;
			audiosource9.clip = clip;
			audiosource9.Play();
		}
		else if(channelIdx == 10)
		{
			audiosource10.volume = 1*Global_FT.FX_Volume;
			audiosource10.clip = clip;
			audiosource10.Play();
		}
		else if(channelIdx == 11)
		{
			audiosource11.volume = 1*Global_FT.FX_Volume;
			audiosource11.clip = clip;
			audiosource11.Play();
		}
		else if(channelIdx == 12)
		{
			audiosource12.volume = 0.5f*Global_FT.FX_Volume;
			audiosource12.clip = clip;
			audiosource12.Play();
		}
	}
	
	public static void StopClip(int channelIdx)
	{
		// Only channel 10 can be stopped. Its volume is zeroed as well, and PlayClip sets the
		// volume again on the next play.
		if(channelIdx == 10)
		{
			audiosource10.volume = 0;
			audiosource10.Stop();
		}
	}
}

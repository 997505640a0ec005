/*
 * Starts this object's AudioSource at Global_FT.BGM_Volume, or stops it.
 */
using UnityEngine;

public class BGM_FT : MonoBehaviour 
{
	public void Start_BGM()
	{
		AudioSource source = GetComponent<AudioSource>();
		source.volume = Global_FT.BGM_Volume;
		source.Play();
	}
	
	public void Stop_BGM()
	{
		GetComponent<AudioSource>().Stop();
	}
}

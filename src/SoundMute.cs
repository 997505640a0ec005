using UnityEngine;

public class SoundMute : MonoBehaviour {
	// Kept in PlayerPrefs so the state lasts across scenes.
	public string muteKey = "Muted";

	void Start () {
		SetForMute();
	}

	public bool IsMuted(){
		return PlayerPrefs.GetInt(muteKey, 0) == 1;
	}

	public void Mute(){
		PlayerPrefs.SetInt(muteKey, 1);
	}

	public void Unmute(){
		PlayerPrefs.SetInt(muteKey, 0);
	}

	// Applies the state to what is heard.
	public void SetForMute(){
		AudioListener.volume = IsMuted() ? 0 : 1;
	}
}

using UnityEngine;

public class SetLevelName : MonoBehaviour {
	public string levelKey = "Level";
    // Called by UI button as well
	public void SetKey(){
		// Stores the clicked object's name under one shared key, so only the latest choice is
		// kept.
		PlayerPrefs.SetString(levelKey, gameObject.name);
	}
}

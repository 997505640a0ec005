using UnityEngine;

public class LoadLevelByName : MonoBehaviour {
	public string baseLevel = "GameLevel";
	public float loadAfter = 1.5f;
	
	DefaulTimer _loadTimer;
	// Update is called once per frame
	void Update () {
		// The timer keeps being checked after it finishes, so LoadLevel is called again each frame
		// until the scene changes.
		if(_loadTimer != null && _loadTimer.isDone(Time.time)){
			Application.LoadLevel(baseLevel);
		}
	}
	
	// called by the button
	public void LoadLevel(){
		Debug.Log("restart");
		_loadTimer = new DefaulTimer(Time.time, loadAfter);
		// A zero delay loads at once instead of waiting a frame for Update.
		if(loadAfter == 0){
			Application.LoadLevel(baseLevel);
		}
	}
}

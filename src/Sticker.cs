/*
 * Shows a sticker as unlocked when PlayerPrefs holds 1 under "Sticker" plus the name of its first
 * child, whose name is also copied onto this object.
 */
using UnityEngine;

public class Sticker : MonoBehaviour {
	private Vector3 startingPos;
	
	private GameObject unlockedSticker;
	private string key = "Sticker";
	
	private bool isLocked = true;
	
	public bool IsLocked() { return isLocked; }
	
	// Use this for initialization
	private void Start () {
		unlockedSticker = this.transform.GetChild(0).gameObject;
		name = unlockedSticker.name;
		
		if (PlayerPrefs.GetInt(key + name, 0) == 1)
		{
			isLocked = false;
			unlockedSticker.SetActive(true);
		}
	}
}

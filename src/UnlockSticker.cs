using UnityEngine;

public class UnlockSticker : MonoBehaviour {
	// The stickers' names, as set in the Inspector.
	public string[] stickers;
	private string key = "Sticker";

	// Unlocks one random sticker that is still locked, under the key Sticker reads.
	public void UnlockRandomSticker() {
		string[] locked = System.Array.FindAll(stickers, s => PlayerPrefs.GetInt(key + s, 0) != 1);
		if (locked.Length == 0) {
			return;
		}
		PlayerPrefs.SetInt(key + locked[Random.Range(0, locked.Length)], 1);
		PlayerPrefs.Save();
	}
}

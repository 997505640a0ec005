using UnityEngine;

public static class Singleton<T> where T : MonoBehaviour {
	static T _instance;

	// The scene's T, made on a new GameObject when there is none.
	public static T Instance {
		get {
			if (_instance == null) {
				_instance = Object.FindObjectOfType<T>();
			}
			if (_instance == null) {
				_instance = new GameObject(typeof(T).Name).AddComponent<T>();
			}
			return _instance;
		}
	}
}

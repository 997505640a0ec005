// Stand-in for iTween, the tweening library: ScaleTo reaches the given scale once its delay and
// time of game time have passed. No easing in between.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
	Vector3 _scale;
	float _at;
	bool _done;

	public static Hashtable Hash(params object[] args) {
		Hashtable hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) {
			hash[args[i]] = args[i + 1];
		}
		return hash;
	}

	public static void ScaleTo(GameObject target, Hashtable args) {
		iTween tween = target.AddComponent<iTween>();
		tween._scale = new Vector3(Get(args, "x"), Get(args, "y"), Get(args, "z"));
		tween._at = Time.time + Get(args, "delay") + Get(args, "time");
	}

	static float Get(Hashtable args, string key) {
		return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : 0;
	}

	void Update() {
		if (!_done && Time.time >= _at) {
			transform.localScale = _scale;
			_done = true;
		}
	}
}

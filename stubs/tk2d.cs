// Stand-in for 2D Toolkit: a UI item that raises OnClick and a sprite animator that keeps the clip
// it plays, with only the members that src/ calls, plus the click for the host to give. Nothing is
// drawn.
using System;
using UnityEngine;

public class tk2dUIItem : MonoBehaviour {
	public event Action OnClick;

	public void Click() {
		if (OnClick != null) OnClick();
	}
}

public class tk2dSpriteAnimator : MonoBehaviour {
	public string clip;

	public void Play(string name) {
		clip = name;
	}
}

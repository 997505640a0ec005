// Stand-in for NGUI, the UI kit the scenes use: labels, sprites, buttons and a position tween, with
// only the members that src/ calls, plus a button's click for the host to give. Nothing is drawn.
using System;
using UnityEngine;

public class UILabel : MonoBehaviour {
	public string text;
}

public class UISprite : MonoBehaviour {
	public string spriteName;
}

public class UIButton : MonoBehaviour {
	public bool isEnabled = true;
	public string normalSprite;
	// What the button's On Click list calls, as set in the inspector.
	public Action onClick;

	// A disabled button ignores the click.
	public void Click() {
		if (isEnabled && onClick != null) onClick();
	}
}

public class TweenPosition : MonoBehaviour {
	public Vector3 to;

	// Moves to its end position.
	public void PlayForward() {
		transform.position = to;
	}
}

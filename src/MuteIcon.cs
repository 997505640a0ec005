/*
 * Shows a sound icon that matches the state of a SoundMute control, and flips that state when the
 * button calls ToogleMute, refreshing the icon afterward.
 */
using UnityEngine;

public class MuteIcon : MonoBehaviour {	
	UISprite _sprite;
	UIButton _button;
	public SoundMute muteControl;
	
	public string unMuteSprite = "sound_icon";
	public string muteSprite = "sound_muted_icon";
	// Use this for initialization
	void Start () {
		_sprite = GetComponent<UISprite>();
		_button = GetComponent<UIButton>();
		ChooseIcon();
	}
	
	public void ToogleMute(){
		if(muteControl.IsMuted() ){
			muteControl.Unmute();
		}
		else{
			muteControl.Mute();
		}
        muteControl.SetForMute();
		ChooseIcon();
	}
	
	public void ChooseIcon(){
		if(muteControl.IsMuted()){
			_sprite.spriteName = muteSprite;
			// Setting normalSprite as well keeps the button's idle image in step after a hover or
			// press.
			_button.normalSprite = muteSprite;
		}
		else{
			_sprite.spriteName = unMuteSprite;
			_button.normalSprite = unMuteSprite;
		}
	}
}

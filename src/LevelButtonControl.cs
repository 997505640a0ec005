using UnityEngine;

[RequireComponent(typeof(UIButton))]
public class LevelButtonControl : MonoBehaviour {
	UISprite _button;
	UISprite[] _stars;
    string _name = "Level";
	UIButton _uiButton;

    // field that must be set manually in Inspector Panel
    public GameObject lastLevel;

    // Set up for the sprites shown, attribuite that possible should be seted in inspector panel
	public int starCount = 3;	
	public string baseName = "Star ";
	public string starSprite = "star_small";
	public string noStarSprite = "star_small_bw";
    // Can it be disabled (just used where have bigger worlds)
	public bool canBeDisabled = true;
    // sprite that should be shown when level is active
	public string activeSprite = "lvl_icon";

	void Start () {
		// Includes this object's own UISprite as well as the star children.
		_stars = GetComponentsInChildren<UISprite>();
		_uiButton = GetComponent<UIButton>();
		_button = GetComponent<UISprite>();
        _name = name;

		// check if it should be enabled
		if(!PlayerPrefs.HasKey(name) && (canBeDisabled)){
			_uiButton.isEnabled = false;
		}

		// check if it was started
		if(PlayerPrefs.HasKey(lastLevel.name)){
			_uiButton.isEnabled = true;
			_button.spriteName = activeSprite;
		}

		// check how many stars that should be shown
		int starValue = 0;
		if(PlayerPrefs.HasKey(_name)){
			// The saved int is the star count: 2 with starCount 3 fills stars 1 and 2 and greys
			// star 3.
			starValue = PlayerPrefs.GetInt(_name);
		}
		for(int i=0; i< starCount; i++){
			if(starValue > i){
				StarSprite(baseName + (i+1), starSprite);
			}
			else{
				StarSprite(baseName + (i+1), noStarSprite);
			}
			
		}
	}
	
	// changes the sprite name on the child with the given name
	private void StarSprite(string name, string sprite){
		// Throws if no child is named baseName plus the star number, since Find then returns null.
		UISprite star = System.Array.Find(_stars, st => st.name == name);
		star.spriteName = sprite;
	}
}

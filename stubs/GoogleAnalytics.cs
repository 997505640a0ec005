// Stand-in for the analytics client: no analytics service is reached; Send logs the hit's type,
// category, action and label through Debug.Log.
using UnityEngine;

public enum GoogleAnalyticsHitType { EVENT }

public class GoogleAnalytics {
	public static GoogleAnalytics Client = new GoogleAnalytics();

	GoogleAnalyticsHitType _type;
	string _category, _action, _label;

	public void CreateHit(GoogleAnalyticsHitType type) {
		_type = type;
		_category = _action = _label = null;
	}

	public void SetEventCategory(string category) { _category = category; }
	public void SetEventAction(string action) { _action = action; }
	public void SetEventLabel(string label) { _label = label; }

	public void Send() {
		Debug.Log("analytics: " + _type + " " + _category + " " + _action + (_label == null ? "" : " " + _label));
	}
}

/*
 * Shows a random score plus postFix; integer Random.Range excludes maxPoints, giving 1 to 98 by
 * default.
 */
using UnityEngine;

public class RandomPoints : MonoBehaviour {
    public UILabel pointsLabel;
    public string postFix = ":0";
    public int minPoints = 1;
    public int maxPoints = 99;

    public void SetPoints() {
        pointsLabel.text = Random.Range(minPoints, maxPoints).ToString() + postFix;
    }
}
